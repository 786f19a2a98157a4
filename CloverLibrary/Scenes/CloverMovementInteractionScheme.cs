/*
 * Turns controller input into the player's movement and item actions each frame.
 * handleInteractions is the entry point: when the static enabled flag is set and the player is not
 * Inert, it runs walking and jumping unless the inventory button is pressed, then handles use or
 * inventory. Two static flags, shared by every instance, let other handlers such as the timed
 * movement lock switch movement or item handling off. The use button tries auto-using a carried
 * item, pickup, interaction and dropping, in that order, stopping at the first that succeeds.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using CommonLibrary.common;
using CommonLibrary.actors;
using CommonLibrary.actorstates;
using CloverLibrary.Common;
using CloverLibrary.Actors;
using CommonLibrary.terrain;
using CommonLibrary.scenes;
using CommonLibrary.behaviours;
using CommonLibrary.actionhandlers;

namespace CloverLibrary.Scenes
{
    public class CloverMovementInteractionScheme : InteractionScheme
    {
        /// <summary>
        /// Recorded at the end of every handleInteractions call, even while disabled, so walking
        /// logic sees last frame's horizontal speed.
        /// </summary>
        private Vector2 previousVelocity = Vector2.Zero;

        /// <summary>
        /// Reused scratch list, cleared at the start of each inventory lookup.
        /// </summary>
        private List<Actor> thingsHere = new List<Actor>();

        public CloverMovementInteractionScheme( ControlScheme theScheme )
            : base( theScheme )
        {
        }

        /// <summary>
        /// enable and disable are static, so they affect every instance. While disabled,
        /// handleInteractions only records the velocity.
        /// </summary>
        public static void enable()
        {
            enabled = true;
        }

        public static void disable()
        {
            enabled = false;
        }

        public static bool isEnabled()
        {
            return enabled;
        }

        /// <summary>
        /// inventoryEnabled gates auto-use, pickup and drop. It does not gate interaction or
        /// opening the inventory scene.
        /// </summary>
        public static void enableInventory()
        {
            inventoryEnabled = true;
        }

        public static void disableInventory()
        {
            inventoryEnabled = false;
        }
        
        public override void handleInteractions( ControllerChange controllers )
        {
            if ( enabled )
            {
                if ( !( Player.Behaviour is Inert ) )
                {
                    // When the inventory button is pressed, walking and jumping are skipped for
                    // that frame, but handleInventory still runs.
                    if ( !( (CloverControlScheme)CurrentControlScheme ).inventoryInstigated( controllers ) )
                    {
                        handleWalking( controllers );
                        handleJumping( controllers );
                    }
                    handleInventory( controllers );
                }
            }
            previousVelocity = Player.Velocity;
        }

        protected void handleWalking( ControllerChange controllers )
        {
            // A left walk starts only from Standing, WalkingRight or RunningRight, and only when
            // right is not also held. Holding both changes nothing.
            if ( ( ( Player.State is Standing ) || ( Player.State is WalkingRight ) || ( Player.State is RunningRight ) )
                && ( CurrentControlScheme.leftInstigated( controllers ) ) && ( !CurrentControlScheme.rightInstigated( controllers ) ) )
            {
                Player.State = new WalkingLeft( Player, CurrentControlScheme.getHorizontalMagnitude( controllers ) );
            }
            else if ( ( Player.State is Standing ) || ( Player.State is WalkingLeft ) || ( Player.State is RunningLeft ) )
            {
                if ( CurrentControlScheme.rightInstigated( controllers ) && !CurrentControlScheme.leftInstigated( controllers ) )
                {
                    Player.State = new WalkingRight( Player, CurrentControlScheme.getHorizontalMagnitude( controllers ) );
                }
            }

            // This is checked after any transition above. With no direction held, or zero
            // magnitude, the player stands; otherwise the walk magnitude follows the stick.
            if ( Player.State is Walking )
            {
                Walking currentState = (Walking)Player.State;
                if ( ( !( CurrentControlScheme.leftInstigated( controllers ) ) && ( !CurrentControlScheme.rightInstigated( controllers ) ) )
                    || (CurrentControlScheme.getHorizontalMagnitude(controllers) == 0))
                {
                    Player.State = new Standing( Player );
                }
                else
                {
                    currentState.Magnitude = CurrentControlScheme.getHorizontalMagnitude( controllers );
                }

                // This is the absolute value of last frame's X velocity. Example: −250 gives 250.
                float moveSpeed = (float)Math.Sqrt( previousVelocity.X * previousVelocity.X );
                // Running is allowed, unless the player has just stopped, once the walk state is
                // at top speed or the player already moves at least at walk speed.
                if ( Player.State == currentState && ( currentState.isAtTopSpeed() || ( moveSpeed >= Player.WalkSpeed ) ) )
                {
                    if ( ( CurrentControlScheme as CloverControlScheme ).runInstigated( controllers ) )
                    {
                        if ( currentState is WalkingLeft )
                        {
                            // When already moving at least at walk speed, the run starts from the
                            // current speed. Example: with WalkSpeed 200 and moveSpeed 250, the
                            // run begins at 250. Otherwise the two-argument constructor is used.
                            if ( moveSpeed >= Player.WalkSpeed )
                            {
                                Player.State = new RunningLeft( Player, CurrentControlScheme.getHorizontalMagnitude( controllers ), moveSpeed );
                            }
                            else
                            {
                                Player.State = new RunningLeft( Player, CurrentControlScheme.getHorizontalMagnitude( controllers ) );
                            }
                        }
                        else if ( currentState is WalkingRight )
                        {
                            if ( moveSpeed >= Player.WalkSpeed )
                            {
                                Player.State = new RunningRight( Player, CurrentControlScheme.getHorizontalMagnitude( controllers ), moveSpeed );
                            }
                            else
                            {
                                Player.State = new RunningRight( Player, CurrentControlScheme.getHorizontalMagnitude( controllers ) );
                            }
                        }
                    }
                }
            }
        }

        protected void handleJumping( ControllerChange controllers )
        {
            // A jump from walking or standing caps horizontal speed at whichever is larger, walk
            // speed or current speed. Example: with WalkSpeed 200 and velocity X −120, the cap is
            // 200.
            if ( ( ( Player.State is WalkingLeft ) || ( Player.State is WalkingRight ) || ( Player.State is Standing ) )
                && ( CurrentControlScheme as CloverControlScheme ).jumpInstigated( controllers ) )
            {
                Jumping jumping = new Jumping( Player );
                jumping.MaxXSpeed = Math.Max( Player.WalkSpeed, (float)Math.Sqrt( Player.Velocity.X * Player.Velocity.X ) );
                Player.State = jumping;
            }
            else if ( ( Player.State is Running ) && ( CurrentControlScheme as CloverControlScheme ).jumpInstigated( controllers ) )
            {
                // A running jump keeps exactly the current horizontal speed as its cap, which may
                // be below walk speed.
                Jumping jumping = new Jumping( Player );
                jumping.MaxXSpeed = (float)Math.Sqrt( Player.Velocity.X * Player.Velocity.X );
                Player.State = jumping;
            }
            else if ( Player.State is MovesWithInertia )
            {
                MovesWithInertia movesWithInertia = ((MovesWithInertia)Player.State);
                if ( CurrentControlScheme.leftInstigated( controllers ) )
                {
                    movesWithInertia.inertia.X -= 300;
                }
                else if ( CurrentControlScheme.rightInstigated( controllers ) )
                {
                    movesWithInertia.inertia.X += 300;
                }
                else
                {
                    movesWithInertia.inertia.X = 0;
                }
            }
        }

        protected void handleInventory( ControllerChange controllers )
        {
            // Use works only when the player is on ground. When use is not pressed or the player
            // is airborne, the inventory button can open InventoryScene instead.
            if ( ( CurrentControlScheme as CloverControlScheme ).useInstigated( controllers ) && ( MapManager.getInstance().ActiveMap.Player as CloverPlayer ).OnGround )
            {
                if ( !Player.IsLockedOut() )
                {
                    bool usedSomething = false;
                    bool pickedUpSomething = false;
                    bool interactedWithSomething = false;
                    bool droppedSomething = false;

                    List<Actor> intersecting = MapManager.getInstance().ActiveMap.getActorsAt( Player.getIntersectionBounds() );
                    // Auto-use is tried only when no collectable lies under the player, so a floor
                    // item is handled by pickup first.
                    if ( MapManager.getInstance().ActiveMap.getItemAt( Player.getIntersectionBounds() ) == null )
                    {
                        usedSomething = attemptAutoUse( intersecting );
                    }

                    if ( !usedSomething )
                    {
                        pickedUpSomething = attemptPickup();
                        if ( !pickedUpSomething )
                        {
                            interactedWithSomething = attemptInteract( intersecting );
                            if ( !interactedWithSomething )
                            {
                                droppedSomething = attemptDrop();
                            }
                        }
                    }

                    // Any successful action locks out use, which the IsLockedOut check above then
                    // honours.
                    if ( usedSomething || pickedUpSomething || interactedWithSomething || droppedSomething )
                    {
                        Player.lockoutUse();
                    }
                }
            }
            else if ( ( CurrentControlScheme as CloverControlScheme ).inventoryInstigated( controllers ) )
            {
                SceneManager.getInstance().requestShow( typeof( InventoryScene ) );
            }
        }

        /// <summary>
        /// Stops at the first intersecting actor whose drop handlers accept a carried item.
        /// </summary>
        private bool attemptAutoUse( List<Actor> actorsToCheck )
        {
            bool usedSomething = false;

            if ( inventoryEnabled )
            {
                for ( int i = 0; i < actorsToCheck.Count; i++ )
                {
                    Actor intersectingActor = actorsToCheck[i];
                    if ( ( intersectingActor.ItemDropHandlers != null ) && ( intersectingActor.ItemDropHandlers.Count > 0 ) )
                    {
                        usedSomething = findPassIfNotifiedOf( intersectingActor.ItemDropHandlers );

                        if ( usedSomething )
                        {
                            break;
                        }
                    }
                }
            }

            return usedSomething;
        }

        /// <summary>
        /// Only each list's first handler is examined. If it is PassIfNotifiedOf and the bag holds
        /// its required item (containsItem returns a slot index or −1), that item is dropped at
        /// half player height, passed to the map's drop handling, and the bag consolidated.
        /// Otherwise the first handler's OnFailure list is followed recursively while its head is
        /// PassIfNotifiedOf. Example: the head wants a key that is not carried, OnFailure[0] wants
        /// rope that is carried, so the rope is dropped.
        /// </summary>
        private bool findPassIfNotifiedOf( List<ActionHandler> handlers )
        {
            bool wasUsed = false;
            if ( handlers[0] is PassIfNotifiedOf )
            {
                PassIfNotifiedOf actionHandler = (PassIfNotifiedOf)handlers[0];
                Collectable requiredItem = (Collectable)ObjectIndex.getInstance().getObject( actionHandler.Identifier );

                if ( Player.Bag.containsItem( requiredItem ) != -1 )
                {
                    Collectable toDrop = Player.BagState.drop( Player.Bag.containsItem( requiredItem ) );
                    toDrop.Position = new Vector2( Player.Position.X, Player.Position.Y + ( Player.getHeight() / 2 ) );
                    MapManager.getInstance().ActiveMap.handleItemDrop( toDrop );
                    Player.BagState.consolidate();

                    wasUsed = true;
                }
                else if ( ( handlers[0].OnFailure != null ) && ( handlers[0].OnFailure.Count > 0 ) && ( handlers[0].OnFailure[0] is PassIfNotifiedOf ) )
                {
                    wasUsed = findPassIfNotifiedOf( handlers[0].OnFailure );
                }
            }

            return wasUsed;
        }
        
        private bool attemptPickup()
        {
            bool pickedUpSomething = false;

            if ( inventoryEnabled )
            {
                Collectable itemAt = MapManager.getInstance().ActiveMap.getItemAt( Player.getIntersectionBounds() );

                // The Using state is set whenever the inventory is enabled, even if nothing is
                // there to pick up.
                Player.State = new Using( Player );

                if ( itemAt != null )
                {
                    // A full bag with TroubleLevel above zero only plays the "Clonk Bad" cue. A
                    // full bag at zero trouble swaps by dropping slot 0 first. The pickup sound
                    // plays only in the not-full branch.
                    if ( Player.BagState.isFull() && ( Player.TroubleLevel > 0 ) )
                    {
                        Microsoft.Xna.Framework.Audio.Cue cue = XACTSoundManager.getInstance().PlayCue( "Clonk Bad" );
                        cue.SetVariable( "Volume", Settings.getInstance().State.EffectsVolume );
                    }
                    else if ( Player.BagState.isFull() )
                    {
                        dropLeadItem();

                        Player.Bag.pickUp( Player.BagState.getFirstEmptySlot(), itemAt );

                        pickedUpSomething = true;
                    }
                    else
                    {
                        Player.Bag.pickUp( Player.BagState.getFirstEmptySlot(), itemAt );
                        itemAt.playPickupSound();
                        pickedUpSomething = true;
                    }
                }

                // Runs after every pickup attempt, including when no item was found.
                notifyInventoryLookup( itemAt );
            }

            return pickedUpSomething;
        }

        /// <summary>
        /// Every intersecting actor with use handlers is triggered, not only the first one.
        /// </summary>
        private bool attemptInteract( List<Actor> actorsToCheck )
        {
            bool interactedWithSomething = false;

            for ( int i = 0; i < actorsToCheck.Count; i++ )
            {
                Actor intersectingActor = actorsToCheck[i];
                if ( ( intersectingActor != null ) && ( intersectingActor.PlayerUseHandlers != null ) && ( intersectingActor.PlayerUseHandlers.Count > 0 ) )
                {
                    intersectingActor.onPlayerUse( Player );
                    interactedWithSomething = true;
                }
            }

            return interactedWithSomething;
        }

        private bool attemptDrop()
        {
            bool droppedSomething = false;

            // Only slot 0 is ever dropped. The clonk cue plays when the inventory is disabled or
            // TroubleLevel is non-zero, not when slot 0 is empty.
            if ( inventoryEnabled && ( Player.TroubleLevel == 0 ) )
            {
                if ( Player.BagState.isSlotOccupied( 0 ) )
                {
                    dropLeadItem();
                    droppedSomething = true;
                }
            }
            else
            {
                Microsoft.Xna.Framework.Audio.Cue cue = XACTSoundManager.getInstance().PlayCue( "Clonk Bad" );
                cue.SetVariable( "Volume", Settings.getInstance().State.EffectsVolume );
            }

            return droppedSomething;
        }

        /// <summary>
        /// Removes slot 0, places it half the player's height down from the player's position,
        /// hands it to the map, then consolidates the bag.
        /// </summary>
        private void dropLeadItem()
        {
            Collectable toDrop = Player.BagState.drop( 0 );
            toDrop.Position = new Vector2( Player.Position.X, Player.Position.Y + ( Player.getHeight() / 2 ) );
            MapManager.getInstance().ActiveMap.handleItemDrop( toDrop );
            Player.BagState.consolidate();
        }

        /// <summary>
        /// The character and feature under the player, plus every bag entry, each receive
        /// onInventoryLookup with the bag. Null entries, such as no character or empty slots, are
        /// skipped.
        /// </summary>
        private void notifyInventoryLookup( Collectable item )
        {
            thingsHere.Clear();
            thingsHere.Add( MapManager.getInstance().ActiveMap.getCharacterAt( MapManager.getInstance().ActiveMap.Player.getIntersectionBounds() ) );
            thingsHere.Add( MapManager.getInstance().ActiveMap.getFeatureAt( MapManager.getInstance().ActiveMap.Player.getIntersectionBounds() ) );

            Collectable[] items = ((CloverPlayer)MapManager.getInstance().ActiveMap.Player).Bag.getItems().ToArray();
            foreach ( Collectable slotItem in items )
            {
                thingsHere.Add( slotItem );
            }

            foreach ( Actor actor in thingsHere )
            {
                if ( actor != null )
                {
                    actor.onInventoryLookup( ((CloverPlayer)MapManager.getInstance().ActiveMap.Player).Bag );
                }
            }
        }

        /// <summary>
        /// Resolved from the active map on every access, so it follows map changes.
        /// </summary>
        protected CloverPlayer Player
        {
            get { return (CloverPlayer)MapManager.getInstance().ActiveMap.Player; }
        }

        /// <summary>
        /// Both static flags start true and are shared by all instances.
        /// </summary>
        static private bool enabled = true;
        static private bool inventoryEnabled = true;
    }
}
