/*
 * Newspaper data loaded from compiled content and ordered by OrderIndex. The reader takes Date and
 * Story as string objects around an int order index, in exactly that sequence.
 */
using System;
using Microsoft.Xna.Framework.Content;

namespace CloverLibrary.Newspapers
{
    public class NewspaperContentReader : ContentTypeReader<Newspaper>
    {
        protected override Newspaper Read( ContentReader input, Newspaper existingInstance )
        {
            if ( existingInstance == null )
            {
                existingInstance = new Newspaper();
            }

            existingInstance.Date = input.ReadObject<string>();
            existingInstance.OrderIndex = input.ReadInt32();
            existingInstance.Story = input.ReadObject<string>();

            return existingInstance;
        }
    }

    public class Newspaper : IComparable<Newspaper>
    {
        public string Date { get; set; }
        public int OrderIndex { get; set; }
        public string Story { get; set; }

        /// <summary>
        /// Compares by OrderIndex alone, returning −1, 0 or 1. Papers with equal indexes count as
        /// equal whatever their date or story. Example: index 2 against 5 gives −1.
        /// </summary>
        public int CompareTo( Newspaper other )
        {
            int result = 0;

            if ( OrderIndex < other.OrderIndex )
            {
                result = -1;
            }
            else if ( OrderIndex > other.OrderIndex )
            {
                result = 1;
            }

            return result;
        }
    }
}
