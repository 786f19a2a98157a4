using CommonLibrary.common;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CloverLibrary.Common
{
    /// <summary>
    /// An extended binding of inputs for the Clover ControlScheme. 
    /// </summary>
    public class CloverPadControlScheme : CloverControlScheme
    {
        /// <summary>
        /// An image of a Gamepad's cancel button.
        /// </summary>
        Texture2D cancel;

        /// <summary>
        /// Build a new CloverPadControlScheme from the game.
        /// </summary>
        /// <param name="theGame">The current game, used to build the scheme in get.</param>
        public CloverPadControlScheme(Game theGame) : base(theGame)
        {

        }

        /// <summary>
        /// Loads this ControlScheme.
        /// </summary>
        public override void LoadContent()
        {
            // Each texture field is loaded once here; the getters return these fields, so they
            // stay null until LoadContent has run.
            inventory = Game.Content.Load<Texture2D>("graphics/buttons/Y");
            jump = Game.Content.Load<Texture2D>("graphics/buttons/A");
            move = Game.Content.Load<Texture2D>("graphics/buttons/Thumb Stick");
            pause = Game.Content.Load<Texture2D>("graphics/buttons/Start");
            use = Game.Content.Load<Texture2D>("graphics/buttons/X");
            cancel = Game.Content.Load<Texture2D>("graphics/buttons/B");
        }

        /// <summary>
        /// The gamepad's affirm button.
        /// </summary>
        /// <returns>Gamepad A.</returns>
        public override Texture2D getAffirm()
        {
            // The affirm picture reuses the jump texture, since both are bound to button A.
            return jump;
        }

        /// <summary>
        /// The gamepad's negate button.
        /// </summary>
        /// <returns>Gamepad B.</returns>
        public override Texture2D getNegate()
        {
            // Only this scheme defines the cancel field, so the negate picture is the B texture
            // loaded above.
            return cancel;
        }

        /// <summary>
        /// Is the use action instigated on the gamepad (BUTTONS X pressed.)
        /// </summary>
        /// <param name="controllers">The GamePad ControllerChange for this frame.</param>
        /// <returns>Whether it is instigated.</returns>
        public override bool useInstigated(ControllerChange controllers)
        {
            // wasPressed fires on the single frame the button goes down, so holding X does not
            // repeat the use action.
            return controllers.wasPressed(Buttons.X);
        }

        /// <summary>
        /// Is the jump action instigated on the gamepad (Buttons A pressed.)
        /// </summary>
        /// <param name="controllers">The GamePad ControllerChange for this frame.</param>
        /// <returns>Whether it is instigated.</returns>
        public override bool jumpInstigated(ControllerChange controllers)
        {
            return controllers.wasPressed(Buttons.A);
        }

        /// <summary>
        /// Is the inventory action instigated on the gamepad.
        /// </summary>
        /// <param name="controllers">The GamePad ControllerChange for this frame.</param>
        /// <returns>Whether it is instigated.</returns>
        public override bool inventoryInstigated(ControllerChange controllers)
        {
            // Y both opens and closes the inventory; callers must check inventoryInstigated and
            // inventoryTerminated in different states, or one press would do both.
            return controllers.wasPressed(Buttons.Y);
        }

        /// <summary>
        /// Is the inventory action terminated on the gamepad.
        /// </summary>
        /// <param name="controllers">The GamePad ControllerChange for this frame.</param>
        /// <returns>Whether it is terminated.</returns>
        public override bool inventoryTerminated(ControllerChange controllers)
        {
            return controllers.wasPressed(Buttons.Y);
        }

        /// <summary>
        /// Is the pause action instigated, if the PrimaryIndex 
        /// gamepad has disconnected, or if the Start button is pressed.
        /// </summary>
        /// <param name="controllers">The GamePad ControllerChange for this frame.</param>
        /// <returns>Whether it is instigated.</returns>
        public override bool pauseInstigated(ControllerChange controllers)
        {
            // A pad that is not connected counts as a pause request, so the game stops instead of
            // running with no input.
            return (controllers.wasPressed(Buttons.Start)
                //OR If our gamepad has been disconnected.
                    || !controllers.getLatestState().getPad(controllers.PrimaryIndex).IsConnected);
        }

        /// <summary>
        /// Instigates a running flag for a Clover character. Basically meaningless, since we don't have
        /// a run function to trigger if we press the x button, but I like to always default to run anyway.
        /// </summary>
        /// <param name="controllers">The GamePad ControllerChange for this frame.</param>
        /// <returns>True.</returns>
        public override bool runInstigated(ControllerChange controllers)
        {
            // Always true, so every character on the gamepad is flagged as running.
            return true;
        }

        /// <summary>
        /// The complement of run instigated - ensures a non-running flag is active.
        /// </summary>
        /// <param name="controllers">The GamePad ControllerChange for this frame.</param>
        /// <returns>Whether it is instigated.</returns>
        public override bool runTerminated(ControllerChange controllers)
        {
            // Tied to runInstigated, so this stays false as long as that returns true.
            return !runInstigated(controllers);
        }

        /// <summary>
        /// Is the affirm action instigated on the gamepad (press A)
        /// </summary>
        /// <param name="controllers">The GamePad ControllerChange for this frame.</param>
        /// <returns>Whether it is instigated.</returns>
        public override bool affirm(ControllerChange controllers)
        {
            // Start also counts as affirm, so any caller that checks affirm during play will react
            // to the pause button too.
            return controllers.wasPressed(Buttons.A)
                || controllers.wasPressed(Buttons.Start);//Only when in menus
        }

        /// <summary>
        /// Is the negate action instigated on the gamepad (press B)
        /// </summary>
        /// <param name="controllers">The GamePad ControllerChange for this frame.</param>
        /// <returns>Whether it is instigated.</returns>
        public override bool negate(ControllerChange controllers)
        {
            // Back is accepted with B so either button leaves a menu.
            return controllers.wasPressed(Buttons.B)
                || controllers.wasPressed(Buttons.Back);//Only when in menus.
        }

        /// <summary>
        /// Calculates the horizontal movement of the actor.
        /// </summary>
        /// <param name="controllers">Controller changes(Gamepad or gamepad and keyboard.)</param>
        /// <returns>The current horizontal movement of the actor.</returns>
        public override float getHorizontalMagnitude(ControllerChange controllers)
        {
            // The stick value is used as it is read, so a partial tilt gives a partial speed, e.g.
            // 0.3 moves at 30%.
            float horizontal = controllers.getLatestState().getPad(controllers.PrimaryIndex).ThumbSticks.Left.X;
            // The D-pad is only read when the stick is exactly at zero, so any stick tilt
            // overrides it.
            if (horizontal == 0)
            {
                //It's ok to choose Held here because your device will not input spammingly to fool the threshold.
                if (controllers.isHeld(Buttons.DPadLeft))
                {
                    // A held D-pad gives full speed, -1 for left and 1 for right; left wins if
                    // both are held.
                    horizontal = -1;
                }
                else if (controllers.isHeld(Buttons.DPadRight))
                {
                    horizontal = 1;
                }
            }

            return horizontal;
        }

        /// <summary>
        /// Tells us when the right move restriction on this frame is no longer active.
        /// </summary>
        /// <param name="controllers">The ControllerChange for this frame.</param>
        /// <returns>True if the character is functionally moving right.</returns>
        override public bool rightTerminated(ControllerChange controllers)
        {
            // Movement stops when either the D-pad button or the stick is let go, whichever
            // happens first.
            return controllers.wasReleased(Buttons.DPadRight)
                || controllers.wasStickReleasedFrom(ControllerChange.Sticks.LeftX, ControllerChange.StickDirections.Right);
        }

        /// <summary>
        /// Tells us when the left move restriction on this frame is no longer active.
        /// </summary>
        /// <param name="controllers">The ControllerChange for this frame.</param>
        /// <returns>True if the character is functionally moving left.</returns>
        public override bool leftTerminated(ControllerChange controllers)
        {
            // Mirrors rightTerminated for the left direction.
            return controllers.wasReleased(Buttons.DPadLeft)
                || controllers.wasStickReleasedFrom(ControllerChange.Sticks.LeftX, ControllerChange.StickDirections.Left);
        }

        /// <summary>
        /// Shortcut for rightInstigated(c, 0.5f).
        /// </summary>
        /// <param name="controllers">The ControllerChange for this frame.</param>
        /// <returns>True if the character is functionally moving right.</returns>
        public override bool rightInstigated(ControllerChange controllers)
        {
            // Default threshold: the stick must be pushed more than halfway right, above 0.5.
            return rightInstigated(controllers, 0.5f);
        }

        /// <summary>
        /// Tells us if we can functionally move right this frame, if the right was pressed, or
        /// if the stick has been pushed on the gamepad past the given threshold.
        /// </summary>
        /// <param name="controllers">The ControllerChange for this frame.</param>
        /// <param name="threshold">The position the left stick has to be pushed to, if the right button is not pressed.</param>
        /// <returns>True if the character is functionally moving right.</returns>
        public bool rightInstigated(ControllerChange controllers, float threshold)
        {
            // The D-pad is edge triggered, but the stick test is a level check, so a held stick
            // returns true on every frame it stays past the threshold.
            return controllers.wasPressed(Buttons.DPadRight) ||
                   controllers.getLatestState().getPad(controllers.PrimaryIndex).ThumbSticks.Left.X > threshold;
        }

        /// <summary>
        /// Shortcut for leftInstigated(c, -0.5f).
        /// </summary>
        /// <param name="controllers">The ControllerChange for this frame.</param>
        /// <returns>True if the character is functionally moving left.</returns>
        public override bool leftInstigated(ControllerChange controllers)
        {
            // Left uses a negative threshold because stick X runs from -1 on the left to 1 on the
            // right; -0.5 means more than halfway left.
            return leftInstigated(controllers, -0.5f);
        }


        /// <summary>
        /// Tells us if we can functionally move left this frame, if the left was pressed, or
        /// if the stick has been pushed on the gamepad past the given threshold. (0 to -1.)
        /// </summary>
        /// <param name="controllers">The ControllerChange for this frame.</param>
        /// <param name="threshold">The position the left stick has to be pushed to, if the left button is not pressed.</param>
        /// <returns>True if the character is functionally moving left.</returns>
        public bool leftInstigated(ControllerChange controllers, float threshold)
        {
            // The threshold must be negative for this to mean "pushed left"; a positive value
            // would make a resting stick count as left.
            return controllers.wasPressed(Buttons.DPadLeft)
                || controllers.getLatestState().getPad(controllers.PrimaryIndex).ThumbSticks.Left.X < threshold;
        }

        /// <summary>
        /// Tells us when the down move restriction on this frame is no longer active.
        /// </summary>
        /// <param name="controllers">The ControllerChange for this frame.</param>
        /// <returns>True if the character is functionally moving down.</returns>
        public override bool downTerminated(ControllerChange controllers)
        {
            // Vertical release is asked of the LeftX stick with a Down direction; what that
            // pairing reports depends on ControllerChange.
            return controllers.wasReleased(Buttons.DPadDown)
                || controllers.wasStickReleasedFrom(ControllerChange.Sticks.LeftX, ControllerChange.StickDirections.Down);
        }

        /// <summary>
        /// Tells us when the up move restriction on this frame is no longer active.
        /// </summary>
        /// <param name="controllers">The ControllerChange for this frame.</param>
        /// <returns>True if the character is functionally moving up.</returns>
        public override bool upTerminated(ControllerChange controllers)
        {
            return controllers.wasReleased(Buttons.DPadUp)
                || controllers.wasStickReleasedFrom(ControllerChange.Sticks.LeftX, ControllerChange.StickDirections.Up);
        }

        /// <summary>
        /// Tells us when the down move restriction on this frame begins.
        /// </summary>
        /// <param name="controllers">The ControllerChange for this frame.</param>
        /// <returns>True if the character is functionally moving down.</returns>
        public override bool downInstigated(ControllerChange controllers)
        {
            // Unlike left and right, this uses an edge test on the stick, so it fires once per
            // push rather than every frame.
            return controllers.wasPressed(Buttons.DPadDown)
                || controllers.wasStickPushedInto(ControllerChange.Sticks.LeftX, ControllerChange.StickDirections.Down);
        }

        /// <summary>
        /// Tells us when the up move restriction on this frame begins.
        /// </summary>
        /// <param name="controllers">The ControllerChange for this frame.</param>
        /// <returns>True if the character is functionally moving up.</returns>
        public override bool upInstigated(ControllerChange controllers)
        {
            return controllers.wasPressed(Buttons.DPadUp)
                || controllers.wasStickPushedInto(ControllerChange.Sticks.LeftX, ControllerChange.StickDirections.Up);
        }

        /// <summary>
        /// Is the menuUp action initiated on the GamePad (DPadUp or LThumbstick up)
        /// </summary>
        /// <param name="controllers">ControllerChanges in general.</param>
        /// <returns>Whether the controllers control.</returns>
        public override bool menuUp(ControllerChange controllers)
        {
            // The menu versions pass an explicit threshold; up uses 0.5 and down uses -0.5,
            // following the sign of the direction.
            return controllers.wasPressed(Buttons.DPadUp) || controllers.wasStickPushedInto(ControllerChange.Sticks.LeftX, ControllerChange.StickDirections.Up, 0.5f);
        }

        /// <summary>
        /// Is the menuDown action initiated on the GamePad (DPadDown or LThumbstick down)
        /// </summary>
        /// <param name="controllers">ControllerChanges in general.</param>
        /// <returns>Whether the controllers control.</returns>
        public override bool menuDown(ControllerChange controllers)
        {
            return controllers.wasPressed(Buttons.DPadDown) || controllers.wasStickPushedInto(ControllerChange.Sticks.LeftX, ControllerChange.StickDirections.Down, -0.5f);
        }

        /// <summary>
        /// Is the menuLeft action initiated on the GamePad (DPadLeft released or LThumbstick left)
        /// </summary>
        /// <param name="controllers">ControllerChanges in general.</param>
        /// <returns>Whether the controllers control.</returns>
        public override bool menuLeft(ControllerChange controllers)
        {
            // The D-pad moves left and right in menus on release, not on press, so one tap moves
            // exactly once.
            return controllers.wasReleased(Buttons.DPadLeft) || controllers.wasStickPushedInto(ControllerChange.Sticks.LeftX, ControllerChange.StickDirections.Left, -0.5f);
        }

        /// <summary>
        /// Is the menuRight action initiated on the GamePad (DPadRight released or LThumbstick right)
        /// </summary>
        /// <param name="controllers">ControllerChanges in general.</param>
        /// <returns>Whether the controllers control.</returns>
        public override bool menuRight(ControllerChange controllers)
        {
            // The stick side still uses a push edge, so one stick push moves once at 0.5.
            return controllers.wasReleased(Buttons.DPadRight) || controllers.wasStickPushedInto(ControllerChange.Sticks.LeftX, ControllerChange.StickDirections.Right, 0.5f);
        }
    }
}
