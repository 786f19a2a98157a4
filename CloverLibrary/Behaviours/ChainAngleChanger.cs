/*
 * Keeps a chain actor stretched between a fixed wall point and an attachment point on a rotating
 * drawbridge building. The content reader supplies the building's identifier and the wall point.
 * Each update, while the building is not in limbo, it rotates the attachment point by the building
 * body's current rotation. It then writes the chain's angle and a length-correcting offset into
 * frame 0 of the chain's Default animation.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using CommonLibrary.common;
using CommonLibrary.actors;
using CommonLibrary.terrain;

namespace CloverLibrary.Behaviours
{
    public class ChainAngleChangerContentReader : ContentTypeReader<ChainAngleChanger>
    {
        protected override ChainAngleChanger Read(ContentReader input, ChainAngleChanger existingInstance)
        {
            if (existingInstance == null)
            {
                existingInstance = new ChainAngleChanger();
            }

            existingInstance.DrawbridgeIdentifier = input.ReadString();
            existingInstance.WallAttachPoint = input.ReadVector2();

            return existingInstance;
        }
    }
    
    public class ChainAngleChanger : Behaviour
    {
        protected override void doActualUpdate( GameTime gameTime )
        {
            Actor drawbridgeBuilding = (Actor)CommonLibrary.common.ObjectIndex.getInstance().getObject( DrawbridgeIdentifier );

            if ( !MapManager.getInstance().isInLimbo( drawbridgeBuilding ) )
            {
                MultipartActorDrawStrategy buildingMultipartStrategy
                    = (MultipartActorDrawStrategy)drawbridgeBuilding.DrawStrategy;
                MultipartActorDrawStrategy drawbridgeMultipartStrategy
                    = (MultipartActorDrawStrategy)this.Actor.DrawStrategy;
                MultipartAnimation baseAnimation
                    = (MultipartAnimation)Actor.Animations["Default"];

                int chainLength = Actor.getWidth();
                // The attachment point in the building's unrotated frame is at X = building width
                // minus 300 and Y = 30.
                Vector2 unrotatedAttach = new Vector2( drawbridgeBuilding.getWidth() - 300, 30 );
                Vector2 rotatedAttach = new Vector2();
                double stepAngle = MathHelper.ToRadians( buildingMultipartStrategy.Parts["body"].CurrentRotation );
                // This is a standard 2D rotation: x' = x·cos − y·sin, y' = y·cos + x·sin. Example:
                // at 90°, (100,30) becomes (−30,100).
                rotatedAttach.X = (float)( System.Math.Cos( stepAngle ) * unrotatedAttach.X - System.Math.Sin( stepAngle ) * unrotatedAttach.Y );
                rotatedAttach.Y = (float)( System.Math.Cos( stepAngle ) * unrotatedAttach.Y + System.Math.Sin( stepAngle ) * unrotatedAttach.X );
                // Rearranged, this is rotatedAttach + building position − WallAttachPoint, the
                // vector from the wall point to the rotated attachment point. Atan2 of it gives
                // the chain angle, which is stored in degrees.
                Vector2 actualLocation = rotatedAttach - ( WallAttachPoint - drawbridgeBuilding.Position );
                double angleFromAxis = System.Math.Atan2( actualLocation.Y, actualLocation.X );
                baseAnimation.PartAnimations["body"].Rotations[0] = MathHelper.ToDegrees( (float)angleFromAxis );

                float horizontalLength = actualLocation.Length();
                // Surplus is the chain's width minus the wall-to-attachment distance, and the
                // chain is shifted back along the direction by that amount. Example: width 500 and
                // distance 400 give surplus 100 and an offset of 100 units pointing from the
                // attachment toward the wall.
                float surplusLength = chainLength - horizontalLength;
                Vector2 offset = -Vector2.Normalize( actualLocation ) * surplusLength;
                baseAnimation.PartAnimations["body"].Offsets[0] = offset;
            }
        }

        public string DrawbridgeIdentifier { get; set; }
        public Vector2 WallAttachPoint { get; set; }
    }
}
