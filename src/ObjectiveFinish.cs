/*
 * Finish objective that completes when its expected objects (who plus additionalWho) are inside
 * its 2D trigger and every FinishArea in the scene reports arrival. With anyOne set, the first
 * expected object to enter completes it instead. BeforeStart builds the object sets, validates the
 * areas and sets up images. Afterwards, both trigger entries and FinishArea events lead to
 * CheckIfObjectiveIsComplete.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ObjectiveFinish:ObjectiveGeneric
{
    public GameObject who;//Player or object

    public bool onlyInArea;
    public bool anyOne; //any one who goes to finishArea, conclude the level (discard the 'who' object)
    public SpriteRenderer updateSpriteWinner;

    public List<GameObject> additionalWho = new List<GameObject>();

    [HideInInspector]
    private HashSet<GameObject> expectedObjects = new HashSet<GameObject>();
    [HideInInspector]
    private HashSet<GameObject> objectsLeft=new HashSet<GameObject>();
	private FinishArea[] otherFinishAreas;

	protected override void Start()
	{
		base.Start();
		GameEvents.instance.OnFinishAreaStateChanged+=OnFinishAreaStatusChanged;
	}

	protected override void OnDestroy()
	{
		GameEvents.instance.OnFinishAreaStateChanged-=OnFinishAreaStatusChanged;
		base.OnDestroy();
	}
	
	public override void BeforeStart()
	{
		// MountLeftList must run before FindOtherFinishAreas, which checks each area against
		// objectsLeft.
		MountLeftList();
		FindOtherFinishAreas();
		SetupImages();
	}

	private void MountLeftList()
	{
		objectsLeft.Clear();
		expectedObjects.Clear();
		expectedObjects.Add(who);
		foreach(GameObject obj in additionalWho) {
			if(!expectedObjects.Contains(obj)){
				expectedObjects.Add(obj);
			}
		}
		foreach(GameObject obj in expectedObjects) {
			objectsLeft.Add(obj);
		}
	}

	private void FindOtherFinishAreas()
	{
		otherFinishAreas=FindObjectsOfType<FinishArea>();
		if(otherFinishAreas!=null){
			foreach(FinishArea area in otherFinishAreas){
				// Each FinishArea needs its own expected object, and that object must not be one
				// of this objective's objects; otherwise loading throws.
				if(!area.HasExpectedObjects){
					string msg="Na [FinishArea] do objeto [" + area.gameObject.name + "] falta setar o [ExpectedObject]";
					throw new UnityException(msg); 
				}
				if(objectsLeft.Contains(area.expectedObject)){
					string msg="O [Expected Object] do objeto [" + area.gameObject.name + "] NAO pode ter O MESMO objeto setado no [ObjectiveFinish]. O mesmo objeto nao pode ser colocado em DUAS ou mais areas de finalizacao";
					throw new UnityException(msg); 
				}
			}
		}
	}

	private void SetupImages()
	{
		Sprite s=null;
		// A default sprite is taken from who only when it is the sole expected object: the
		// CharacterHead main head texture first, then the SpriteRenderer sprite. That sprite fills
		// only textures left unset. If no sprite is found, all three textures must already be
		// assigned.
		if(additionalWho.Count==0){
			CharacterHead head= who.GetComponent<CharacterHead>();
			if(null!=head){
				s=head.mainHeadTexture;
			}
			if(null==s) {
				SpriteRenderer sr=who.GetComponent<SpriteRenderer>();
				if(sr!=null){
					s=sr.sprite;
				}
			}
		}
		if(s!=null) {
			if(texturePending==null) {
				texturePending=s;
			}
			if(textureDone==null) {
				textureDone=s;
			}
			if(textureHelperItem==null) {
				textureHelperItem=s;
			}
		} else {
			if(texturePending==null || textureDone==null || textureHelperItem==null) {
				throw new UnityException("Falta textura no [ObjectiveFinish]");
			}
		}
	}
	
	private void OnFinishAreaStatusChanged()
	{
		CheckIfObjectiveIsComplete();
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if(objectsLeft.Contains(other.gameObject)){
			objectsLeft.Remove(other.gameObject);
			if(anyOne){
				OnComplete();
				// The entering object's sprite is copied to updateSpriteWinner, and that object's
				// AjustBounds, if present, is run again.
				if(null!=updateSpriteWinner){
					SpriteRenderer r=other.gameObject.GetComponent<SpriteRenderer>();
					if(r!=null){
						updateSpriteWinner.sprite=r.sprite;
						AjustBounds a=other.gameObject.GetComponent<AjustBounds>();
						if(a!=null){
							a.AjustNow();
						}
					}
				}
			} else {
				CheckIfObjectiveIsComplete();
			}
		}
    }

    void OnTriggerExit2D(Collider2D other)
    {
    	if(onlyInArea && expectedObjects.Contains(other.gameObject)){
			objectsLeft.Add(other.gameObject);
    	}
    }

	public void CheckIfObjectiveIsComplete()
	{
		if(objectsLeft.Count == 0 && CheckOtherFinishAreas()){
			OnComplete();
		}
	}
	
	private bool CheckOtherFinishAreas()
	{
		// anyPending ends true when every area IsOK or none were found, and turns false at the
		// first area that is not.
		bool anyPending=true;
		if(otherFinishAreas!=null){
			foreach(FinishArea area in otherFinishAreas){
				if(!area.IsOK){
					anyPending=false;
					break;
				}
			}
		}
		return anyPending;
	}
	
	protected override void OnFinishLevel(float timeToFinishLevel)
	{
		objectiveInfo.time=timeToFinishLevel;
	}
}
