/*
 * Shows prompts when the player overlaps a non-player character. A use prompt appears when any use
 * handlers exist. An item prompt appears when the first item-drop handler waits on a collectable
 * that the player carries. Base handling follows in every case. CloverBaddie narrows its
 * intersection box and anchors it to the drawn bottom.
 */
using CommonLibrary.actors;
using CommonLibrary.actionhandlers;
using CommonLibrary.terrain;
using Microsoft.Xna.Framework;
using CommonLibrary.common;

namespace CloverLibrary.Actors
{
    public class CloverNonPlayerCharacter : AbstractNonPlayerCharacter
    {
        public override void onPlayerIntersect( Actor player )
        {
            if( PlayerUseHandlers != null && PlayerUseHandlers.Count > 0 )
            {
                ( ( CloverPlayer ) player ).setShowUsePrompt( true );
            }

            // Only the first item-drop handler is checked, and only when it is a PassIfNotifiedOf;
            // its Identifier names the item the character expects.
            if( ItemDropHandlers != null && ItemDropHandlers.Count > 0 && ItemDropHandlers[ 0 ] is PassIfNotifiedOf )
            {
                PassIfNotifiedOf passer = ( PassIfNotifiedOf ) ItemDropHandlers[ 0 ];

                Collectable Item = ( Collectable ) ObjectIndex.getInstance().getObject( passer.Identifier );

                if( ( ( CloverPlayer ) player ).Bag.containsItem( Item ) != -1 )
                {
                    ( ( CloverPlayer ) player ).setShowItemPrompt( true );
                }
            }

            base.onPlayerIntersect( player );
        }
    }

    public class CloverBaddie : CloverNonPlayerCharacter
    {
        public override Rectangle getIntersectionBounds()
        {
            Rectangle r = this.getParallaxBounds();
            // For 100 by 50 bounds the inflators are -20 and -5, so Inflate shrinks the box to 60
            // by 40, trimming 20 from each side and 5 from the top and bottom.
            int horizontalInflator = -( int ) ( r.Width * 0.2 );
            int verticalInflator = -( int ) ( r.Height * 0.1 );
            r.Inflate( horizontalInflator, verticalInflator );
            // verticalInflator is negative, so this moves the box down by its size, lining its
            // bottom up with the drawn bottom.
            r.Offset( 0, -verticalInflator );
            return r;
        }
    }
}
