using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Activates or deactivates enableWho and enableList from conditionsChecker, once or every
/// checkInterval seconds.
/// </summary>
public class EnableIf : MonoBehaviour 
{
	public  float                                  checkInterval;

    
    /*
	Objeto que deve ser ativado ou desativado apartir das condicoes
	*/
	[Tooltip("(Obrigatorio) - Principal objeto que sera ativado/desativado. \nSe nao for setado.. assumira o proprio objeto")]
	public GameObject enableWho;

    
    /*
	Objetos que também serão ser ativado ou desativado apartir das condicoes
	*/
	[Tooltip("(opcional) - Objetos que também serão ativado/desativado. \nSe nao for setado.. assumira o proprio objeto")]
	public List<GameObject>                  enableList = new List<GameObject>();

    
    /*
	define se devemos verificar as condicoes na chamada:.. Awake do [scrip]
	*/
	public bool                                  chekOnAwake = true;

    
    /*
	define se devemos verificar as condicoes na chamada:.. OnEnable do [scrip]
	*/
	public bool                                  chekOnEnable = false;

    
    /*
	define conjunto de [Condicoes] que devem ser satisfeitas para ativar o objeto ou nao...
	[Condicoes] sao subclasse de [ICondition]
	*/
	public ConditionsChecker                      conditionsChecker;

	private float         		lastCheck				= 0f;
	public bool stopOnFalse = false;
	public bool stopOnTrue = false;

	void Validate()
	{
        // Without a checker the method returns early, and Check then throws if it is called.
        if(null == conditionsChecker)
        {
            return;
        }
        
		if(null == enableWho)
		{
			// Default target is this object; deactivating it also stops this script's Update.
			enableWho = this.gameObject;
		}
	}

	void Awake()
	{
		Validate();
		if(chekOnAwake == true)
		{
			Check();
		}
	}
	void OnEnable()
	{
		Validate();
		if(chekOnEnable == true)
		{
			Check();
		}
	}


	void Check()
	{
		// Stamped first, so interval checks are timed from each check's start.
		lastCheck = Time.realtimeSinceStartup;
		
		if(conditionsChecker.Check() == true)
		{
			enableWho.SetActive(true);
			foreach(GameObject current in enableList)
			{
				// Null entries in enableList are skipped.
				if(null != current)
				{
					current.SetActive(true);
				}
			}
			// After a true result, stopping leaves the objects in their current state for good.
			if(stopOnTrue == true)
			{
				this.enabled = false;
			}
		}
		else
		{
			enableWho.SetActive(false);
			foreach(GameObject current in enableList)
			{
				if(null != current)
				{
					current.SetActive(false);
				}
			}
			if(stopOnFalse == true)
			{
				this.enabled = false;
			}
		}
	}
	
	void Update () 
    {
		// Zero or a negative interval turns off periodic checks; real time keeps them running
		// while paused.
		if((checkInterval > 0f) && 
		   ((Time.realtimeSinceStartup - lastCheck) > checkInterval))
		{
			Check();
		}
	}
}
