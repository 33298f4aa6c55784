/*
 * Base progress record for a puzzle. It exposes the start settings' grid size and a Complete flag
 * that derived classes set through CheckComplete using their own IsComplete test. CheatComplete
 * sets the flag directly, and OnCompletePanelClick supplies the fireworks played after winning.
 */
using System;
using MosaicStateLib;
using Random = System.Random;
using StateMachineDataLib;

namespace PuzzleStateLib
{
    internal abstract class PuzzleProgress<TPuzzleStartSettings> : IPuzzleProgress where TPuzzleStartSettings: StartSettings
    {
        public TPuzzleStartSettings StartSettings;

        protected PuzzleProgress(TPuzzleStartSettings startSettings)
        {
            StartSettings = startSettings;
            
            Complete = false;
        }

        public int Row
        {
            get { return StartSettings.Row; }
        }

        public int Column
        {
            get { return StartSettings.Column; }
        }
        
        public bool Complete { get; private set; }

      
        /// <summary>
        /// Only sets the flag, never clears it, so Complete stays true after the first positive
        /// IsComplete.
        /// </summary>
        public void CheckComplete()
        {
            if (IsComplete())
            {
                Complete = true;
            }
        }

        public abstract bool IsComplete();

        /// <summary>
        /// Returns a new move result each call, holding a single fireworks process.
        /// </summary>
        public MoveResult OnCompletePanelClick()
        {
            var moveResult = new MoveResult();
            moveResult.Add(new FireworksFxProcess());
            return moveResult;
        }

        public void CheatComplete()
        {
            Complete = true;
        }
    }
}
