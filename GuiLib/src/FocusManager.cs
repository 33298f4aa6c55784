/*
 * Holds no state and defines nothing beyond an empty constructor.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GuiLib
{
    public class FocusManager
    {
        public FocusManager()
        {
            
        }
        
    }
}
