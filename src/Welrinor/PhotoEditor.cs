/*
 * Lets the user move, scale, rotate, flip and select one photo layer by touch. The EasyTouch
 * events are static, so every enabled instance receives every gesture. Each handler therefore acts
 * only when SelfieController's selectedPhoto is this instance. Taps change the selection, and
 * Update shows selectedBackground only on the selected layer. A touch start marks the stored drag
 * offsets for recapture, so the next drag event keeps the finger's grip point instead of snapping
 * the centre to it.
 */
using UnityEngine;
using UnityEngine.UI;
using Welrinor;

namespace Welrinor
{
    public class PhotoEditor : MonoBehaviour {

        const float PINCH_SENSIVITY = 0.1f;
        const float TWIST_SENSIVITY = 0.5f;
        const float MIN_SCALE = 0.2f;
        const float MAX_SCALE = 4f;
        const float FLIP_TIME = 0.2f;

        public Image selectedBackground;
        public Image foreground;
        /// <summary>
        /// Not read or written by any method of this class.
        /// </summary>
        Vector3 rotation;
        /// <summary>
        /// Offset from the touch's world point to the object's position, captured on the first
        /// one-finger drag event after a touch start.
        /// </summary>
        Vector3 deltaPosition;
        /// <summary>
        /// Separate offset for two-finger drags, so switching finger count does not reuse the other
        /// gesture's grip point.
        /// </summary>
        Vector3 deltaPosition2Finger;
        bool resetDelta = false;
        bool resetDelta2Finger = false;
        /// <summary>
        /// Target Y angle for the next flip. It alternates 180, 0, 180, and so on.
        /// </summary>
        float toFlip = 180;

        void OnEnable(){
        
            // One-finger and two-finger starts share On_TouchReset, which marks both offsets for
            // recapture.
            EasyTouch.On_TouchStart += On_TouchReset;
            EasyTouch.On_TouchDown += On_TouchDown ;
            
            EasyTouch.On_TouchStart2Fingers += On_TouchReset;
            EasyTouch.On_TouchDown2Fingers += On_TouchDown2Finger;
            EasyTouch.On_PinchIn += On_PinchIn;
            EasyTouch.On_PinchOut += On_PinchOut;
            EasyTouch.On_Twist += On_Twist;

            EasyTouch.On_SimpleTap += HandleOn_SimpleTap;
        }
        
        void OnDisable(){
            
            EasyTouch.On_TouchStart -= On_TouchReset;
            EasyTouch.On_TouchDown -= On_TouchDown ;
            
            EasyTouch.On_TouchStart2Fingers -= On_TouchReset;
            EasyTouch.On_TouchDown2Fingers -= On_TouchDown2Finger;
            EasyTouch.On_PinchIn -= On_PinchIn;
            EasyTouch.On_PinchOut -= On_PinchOut;
            EasyTouch.On_Twist -= On_Twist;
            
            EasyTouch.On_SimpleTap -= HandleOn_SimpleTap;
        }


        public void Flip ()
        {
            LeanTween.rotateY( this.foreground.gameObject, toFlip , FLIP_TIME);
            LeanTween.rotateY(this.selectedBackground.gameObject, toFlip , FLIP_TIME);
            // For example, (180 + 180) % 360 = 0, then (0 + 180) % 360 = 180, so repeated flips
            // toggle between mirrored and normal.
            toFlip = (toFlip+180)%360;
        }

        void Update () {
            // Polled every frame, so the highlight follows selection changes made anywhere.
            selectedBackground.enabled = amISelected();
        }

        void OnDestroy()
        {
            // When the controller still exists, asks it to DeSelectMe this, so it is not left
            // pointing at a destroyed editor.
            if ( this != null && WelrinorSingletonSafe<SelfieController>.HasInstance )
                WelrinorSingletonSafe<SelfieController>.Instance.DeSelectMe( this);
        }

        bool amISelected()
        {
            return WelrinorSingletonSafe<SelfieController>.Instance.selectedPhoto == this;
        }

        void HandleOn_SimpleTap (Gesture gesture)
        {
            // The this == null check catches an instance Unity has already destroyed. Taps with
            // more than one touch are ignored.
            if ( this == null || gesture.touchCount != 1 )
                return;

            // A tap on empty space deselects; a tap on another object leaves this instance's
            // selection untouched.
            if ( gesture.pickObject == null)
            {
                WelrinorSingletonSafe<SelfieController>.Instance.DeSelectMe(this);
            }
            else if ( gesture.pickObject == this.gameObject)
            {
                WelrinorSingletonSafe<SelfieController>.Instance.SelectMe(this);
            }
        }

        void On_TouchReset(Gesture gesture)
        {
            if ( amISelected() )
            {
                resetDelta = true;
                resetDelta2Finger = true;
            }
        }

        void On_TouchDown (Gesture gesture)
        {
            if ( amISelected() && gesture.touchCount == 1 )
            {
                Vector3 touchPoint = gesture.GetTouchToWordlPoint(1);
                if ( resetDelta )
                {
                    // Captured once per touch, so the object keeps its distance from the finger
                    // while dragging.
                    deltaPosition = touchPoint - transform.position;
                    resetDelta = false;
                }
                transform.position = touchPoint - deltaPosition;
            }
        }

        void On_TouchDown2Finger (Gesture gesture)
        {
            if ( amISelected()  )
            {
                Vector3 touchPoint = gesture.GetTouchToWordlPoint(1);
                if ( resetDelta2Finger )
                {
                    deltaPosition2Finger = touchPoint - transform.position;
                    resetDelta2Finger = false;
                }
                transform.position = touchPoint - deltaPosition2Finger;
            }
             
        }

        void On_PinchIn (Gesture gesture){ 

            if ( amISelected() )
            {
                // For example, deltaTime 0.016, deltaPinch 50 and sensitivity 0.1 give 0.08, so
                // scale 1.0 becomes 0.92.
                float pinchAmount = Time.deltaTime * gesture.deltaPinch * PINCH_SENSIVITY;
                Vector3 scale = transform.localScale;

                // A step that would reach 0.2 or below is refused, not clamped. Only x is tested,
                // and y moves by the same amount; z stays 1.
                if ( scale.x - pinchAmount > MIN_SCALE )
                {
                    transform.localScale = new Vector3( scale.x - pinchAmount , scale.y- pinchAmount, 1);
                }
            }
        }

        void On_PinchOut (Gesture gesture){

            if ( amISelected() )
            {
                float pinchAmount = Time.deltaTime * gesture.deltaPinch * PINCH_SENSIVITY;
                Vector3 scale = transform.localScale;
                // A step that would reach 4 or above is skipped outright, so scale can stop short
                // of the maximum.
                if (  scale.x + pinchAmount < MAX_SCALE )
                {
                    transform.localScale = new Vector3( scale.x + pinchAmount , scale.y+ pinchAmount, 1);
                }
            }
        }


        void On_Twist(Gesture gesture) 
        {
            if ( amISelected() )
            {
                // Rotates about Z by half the twist angle reported for each event.
                transform.Rotate( new Vector3(0,0,0.5f * gesture.twistAngle));
            }
        }

    }
}
