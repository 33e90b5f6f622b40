// Stand-in for SteamVR's Interaction System (Valve.VR.InteractionSystem), a VR device's hands, which
// can't be had here: the host sets what the hand hovers and the grab it starts. Only what the game's
// scripts and the example call.
using UnityEngine;

namespace Valve.VR.InteractionSystem
{
    public class Interactable : MonoBehaviour { }

    public class LinearMapping : MonoBehaviour
    {
        public float value;
    }

    public enum GrabTypes { None, Grip }

    public class Hand : MonoBehaviour
    {
        public GrabTypes grabStarting; // the grab that the host starts this frame
        Interactable hovering;

        public Interactable hoveringInteractable
        {
            set
            {
                if (hovering) hovering.gameObject.SendMessage("OnHandHoverEnd", this);
                hovering = value;
                if (hovering) hovering.gameObject.SendMessage("OnHandHoverBegin", this);
            }
        }

        void Update()
        {
            if (hovering) hovering.gameObject.SendMessage("HandHoverUpdate", this);
        }

        public GrabTypes GetGrabStarting() => grabStarting;
    }
}
