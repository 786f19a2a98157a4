/*
 * Holds a dialogue script's speech lines with a cursor into them. nextLine moves the cursor
 * forward but never past the last line, and hasAnotherLine reports whether it still can. Assigning
 * Lines also runs nextLine, so reset reassigns the list and then puts the cursor back to 0.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework.Content;

namespace CloverLibrary.Dialogue
{
    public class Script
    {
        private string               actorName;
        [ContentSerializerIgnore]
        public  string               ActorName
        {
            get { return actorName; }
            set { actorName = value; }
        }
        
        [ContentSerializerIgnore]
        public string        ActorIdentifer
        { get;       set; }

        [ContentSerializerAttribute(Optional = true)]
        public bool          Skippable
        { get;       set; }
        
        private List<SpeechLine>     lines;
        public List<SpeechLine>      Lines
        {
            get { return lines; }
            set
            {
                lines = value;
                // With two or more lines this moves the cursor one step. A null list throws here
                // when nextLine reads Count.
                nextLine();
            }
        }
        private int                  currentIndex;

        public Script()
        {
            lines        = new List<SpeechLine>();
            currentIndex = 0;
            this.Skippable = true;
        }

        public SpeechLine getCurrentLine()
        {
            // Throws on an empty list, because index 0 is out of range.
            return Lines[currentIndex];
        }

        public void reset()
        {
            this.Lines          = this.Lines;
            this.currentIndex   = 0;
        }

        public bool nextLine()
        {
            bool result = false;

            if (currentIndex < Lines.Count - 1)
            {
                currentIndex++;
                result = true;
            }

            return result;
        }

        public bool hasAnotherLine()
        {
            return (currentIndex < Lines.Count - 1);
        }
    }
}
