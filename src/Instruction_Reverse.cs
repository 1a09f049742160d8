/*
 * Adds nothing to InstructionBase; its Start and Update only call the base versions.
 */
using UnityEngine;

public class Instruction_Reverse : InstructionBase 
{
    protected override void Start()
    {
        base.Start();
        
	}

    protected override void Update()
    {
        base.Update();
	}
}
