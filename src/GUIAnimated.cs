/*
 * Plays a sequence of texture frames as a GUI overlay when Animate is called. Start validates the
 * frames, fills in a default order, installs an idle draw delegate and disables the component.
 * Animate resets the counters, switches to the drawing delegate and re-enables the component.
 * Update advances one frame every interval seconds of real time, and StopAnimation restores the
 * idle delegate and disables the component again. Drawing happens in this component's OnGUI, or
 * only through ExternalOnGUI when usingExternalCall is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIAnimated : GUI_BASE {

    public string desc = string.Empty;
    public List<Texture2D> textures = new List<Texture2D>();
    /// <summary>
    /// Holds indices into textures, listed in play order.
    /// </summary>
    public List<int> texturesSequence = new List<int>();

    public float interval = 0;
    public bool looping = false;
    public ScaleMode scaleMode;
    public int loopingMaxCount = 0;

    public Rect rectApparent;
    public Rect rectFixed;


    float cycleStartTime;
    int loopingCount;
    /// <summary>
    /// This indexes texturesSequence, not textures.
    /// </summary>
    int currentPictureIndex = 0;

    

    public int DEBUG_textureIndex;

    delegate void OnGuiFunction();

    /// <summary>
    /// Holds either the idle or the drawing delegate, so the GUI calls need no state test.
    /// </summary>
    OnGuiFunction currentGUIFunction;

    OnGuiFunction guiNothing;
    OnGuiFunction guiAnimating;

    public bool usingExternalCall = false;
    

    void Start() {
        base.Start();
#region VERIFY_TEXTURE ORDER
        
        // An empty sequence is filled as 0..textures.Count-1 (three textures give 0, 1, 2). A
        // sequence that was supplied has each index checked against textures.Count.
        if (texturesSequence.Count == 0) {
            for (int i = 0; i < textures.Count; i++)
            {
                texturesSequence.Add(i);
            }
        } else {
            foreach (int item in texturesSequence) {
                if (item >= textures.Count)
                    throw new UnityException("Foi informado um INDICE invalido na SEQUENCIA DOS QUADROS. Classe GUIAnimated");
            }
        }
        

        if (textures.Count == 0)
            throw new UnityException("Classe GUIAnimated.  Esta sem textura");
        
        foreach (Texture2D item in textures){

            if (item == null)
                throw new UnityException("Classe GUIAnimated.  Com TEXTURA NULL - verifique");

        }
#endregion
        guiNothing = new OnGuiFunction(this.DoNothing);
        guiAnimating = new OnGuiFunction(this.OnGUI_Animating);
        
        currentGUIFunction = guiNothing;

        // Staying disabled keeps Update and OnGUI from running until Animate turns the component
        // on.
        this.enabled = false;
    }

    protected override void CalculateRectangles()
    {
    }

    void ResetCounters() {
        loopingCount=0;
        currentPictureIndex = 0;
        // A cycleStartTime of 0 marks the animation as stopped; Update checks for it.
        cycleStartTime = 0;
    }


    public void Animate() {
        ResetCounters();
        // This is set after ResetCounters so the nonzero start time marks the animation as
        // running.
        cycleStartTime = Time.realtimeSinceStartup;
        currentGUIFunction = guiAnimating;
        this.enabled = true;
    }

    void OnGUI_Animating() {
        DEBUG_textureIndex = texturesSequence[currentPictureIndex];
        GUI.DrawTexture(rectFixed, textures[DEBUG_textureIndex], scaleMode);
    }

    
	void Update () {
        if (cycleStartTime > 0 && Time.realtimeSinceStartup - cycleStartTime > interval) { // evita calcular dt se a animacao esta parada
            // Each frame is held for more than `interval` seconds before the index moves on.
            if (currentPictureIndex < texturesSequence.Count-1) {
                currentPictureIndex++;
                cycleStartTime = Time.realtimeSinceStartup;
            } else { // chegou ao final do ciclo
                if (looping) {
                    // A loopingMaxCount of 0 loops forever. Example with a max of 2: the count
                    // goes 0 to 1, then 1 to 2, and at 2 the animation stops, so the sequence
                    // plays three times.
                    if (loopingMaxCount == 0 || loopingCount < loopingMaxCount)
                    {
                        if (loopingMaxCount>0)
                            loopingCount++;

                        cycleStartTime = Time.realtimeSinceStartup;
                        currentPictureIndex = 0;
                    } else {
                        StopAnimation();
                    }
                } else {
                    StopAnimation();
                }

            }
        }
	}

    void StopAnimation() { 
        currentGUIFunction = guiNothing;
        ResetCounters();
        this.enabled = false;
    }

    public void ExternalOnGUI() {
        // GUI.DrawTexture only works during a GUI event, so this must be called from another
        // component's OnGUI.
        if (usingExternalCall) {
            currentGUIFunction();
        }
    }
    

    void OnGUI() {
        if (!usingExternalCall)
            currentGUIFunction();
    }

    void DoNothing() {
    }
}
