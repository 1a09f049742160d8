/*
 * Test-level button that works only up to a configured expiry date. Awake destroys the object once
 * today is later than that date. Each touch checks again before it plays the sound and loads
 * levelNameTest.
 */
using System;
using UnityEngine;

public class TestButton : TouchableObject
{
	public bool      useLoadingScene;
	public string    levelNameTest = string.Empty;

    #region VALIDATION DATE
    public int validateAno = 2015;
    public int validateMes = 6; // Junho
    public int validateDia = 30; // 30

	bool CheckValidity()
    {
        // An impossible year, month or day makes the DateTime constructor throw
        // ArgumentOutOfRangeException.
        DateTime dateTimeValidation = new DateTime(this.validateAno, this.validateMes, this.validateDia);
        DateTime dateToday = System.DateTime.Now.Date;

        // Only the date part of today is compared, so the expiry day itself still counts as valid.
        return (dateToday.CompareTo(dateTimeValidation) <= 0);
    }

    override protected void Awake()
    {
        base.Awake();

        if (!this.CheckValidity())
        {
            GameObject.Destroy(this.gameObject);
        }
    }
    #endregion

	void OpenLevel()
	{
        if (this.CheckValidity())
        {
            if (this.GetComponent<AudioSource>() != null)
            {
                this.GetComponent<AudioSource>().Play();
            }

            // An empty level name still plays the sound but loads nothing.
            if (!string.IsNullOrEmpty(this.levelNameTest))
            {
                if (useLoadingScene)
                {
                    SceneManager.LoadSceneUsingLoader(this.levelNameTest);
                }
                else
                {
                    SceneManager.LoadScene(this.levelNameTest);
                } 
            }
        }
	}

	override public void Touching(TouchInfo touch)
	{
		OpenLevel();
	}
	
}
