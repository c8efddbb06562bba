/*
 * Sets the character motor's forward and sideways speed limits every physics step. Sprinting is
 * allowed while Shift is held on the ground and Fatigue remains. Sprinting drains Fatigue by one
 * per second, and otherwise it refills at half that rate, capped at 6.
 */
using System;
using UnityEngine;

[Serializable]
public class Run : MonoBehaviour
{
    public float walkSpeed = 3, runSpeed = 6;
    public CharacterMotor chMotor;
    public float Fatigue = 6f;
    public float FatigueTime;

    public virtual void Start() => chMotor = (CharacterMotor)GetComponent(typeof(CharacterMotor));

    public virtual void FixedUpdate()
    {
        float WalkSpeed = walkSpeed;
        float StrafeSpeed = walkSpeed;

        if ((Input.GetKey("left shift") || Input.GetKey("right shift")) && chMotor.grounded && Fatigue > 0 && !Doctor.InJumpScare)
        {
            // Sprinting stays blocked for 3 seconds after exhaustion, and while Shift is held in
            // that window Fatigue neither drains nor refills.
            if (Time.time - FatigueTime > 3)
            {
                WalkSpeed = runSpeed;
                StrafeSpeed = 4;
                Fatigue = Mathf.Clamp(Fatigue - Time.deltaTime, 0, 6);

                // On exhaustion, this records the time and shows a scrolling breathing message in
                // slot 1.
                if (Fatigue == 0)
                {
                    FatigueTime = Time.time;
                    NGUI.GUIFunctions[1] = new NGUITextScroll(1, NGUI.CenterRes(new Rect(0, 200, 100, 100)), 1f, 3.5f, 0, 0.75f, NGUI.StaticColors[3], " *Heavy breathing* ", 0f, 10f);
                }
            }
        }
        else
        {
            Fatigue = Mathf.Clamp(Fatigue + Time.deltaTime * 0.5f, 0, 6);  
        }

        chMotor.movement.maxForwardSpeed = WalkSpeed;
        chMotor.movement.maxSidewaysSpeed = StrafeSpeed;
    }
}
