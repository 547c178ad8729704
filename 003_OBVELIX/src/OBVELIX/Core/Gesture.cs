/*
 * Keeps one app-wide list of attached views so that a pending touch on a button can be cancelled
 * from anywhere, and defines the record that carries a gesture's kind and position. Views are
 * added and removed by AttachView and DetachView, and CancelButton acts only on the
 * earliest-attached entry still in the list.
 */
using System.Collections.Generic;
using Microsoft.Maui.Controls;
using OBVELIX.View.CustomView;

namespace OBVELIX.Core
{
    public static class Gesture
    {
        static public bool bOnlyBtnState { get; set; } = false;

        /// <summary>
        /// Shared across the whole app; views stay listed until DetachView is called, and a view
        /// attached twice needs two detaches.
        /// </summary>
        static List<object> btnList = new List<object>();

        static public void AttachView(BindableObject view)
        {
            btnList.Add(view);
        }

        static public void DetachView(BindableObject view)
        {
            // List.Remove drops only the first matching entry, so each AttachView call needs its
            // own DetachView call.
            btnList.Remove(view);
        }

        /// <summary>
        /// Only index 0 is checked, so if the oldest entry is not a CVButton nothing is cancelled,
        /// even when later entries are buttons.
        /// </summary>
        static public void CancelButton()
        {
            if (btnList.Count > 0)
            {
                object obj = btnList[0];
                if (obj is CVButton btn)
                {
                    btn.TouchCancel();
                }
            }
        }
    }

    public class GestureInfo
    {
        public enum E_GESTURE_TYPE
        {
            GTYPE_NONE = 0,
            GTYPE_PRESSED,
            GTYPE_RELEASED,
            GTYPE_MOVED,
            GTYPE_ENTERED,
            GTYPE_TAPPED,
            GTYPE_EXITED,
            GTYPE_CANCEL,
        }
        public Microsoft.Maui.Graphics.Point Pos = new Microsoft.Maui.Graphics.Point();
        public E_GESTURE_TYPE GestureType;
        public GestureInfo()
        {
            GestureType = E_GESTURE_TYPE.GTYPE_NONE;
            Pos.X = 0.0f;
            Pos.Y = 0.0f;
        }

        /// <summary>
        /// Copies the coordinates into this instance's own Pos field.
        /// </summary>
        public GestureInfo(E_GESTURE_TYPE type, Microsoft.Maui.Graphics.Point pos)
        {
            GestureType = type;
            Pos.X = pos.X;
            Pos.Y = pos.Y;
        }
    }
}
