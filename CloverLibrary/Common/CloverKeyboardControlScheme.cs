/*
 * A keyboard version of the game's control scheme. It loads key images for on-screen hints and
 * maps each action to key checks on a ControllerChange. Gameplay actions mostly fire on a press,
 * direction movement on a hold, and menu navigation on a release. Several actions share keys, such
 * as S and Down for both use and moving down. The player-indexed overloads ignore the player and
 * forward to the single-keyboard versions.
 */
namespace CloverLibrary.Common
{
    using CommonLibrary.common;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;

    public class CloverKeyboardControlScheme : CloverControlScheme
    {
        private Texture2D escape;
        private Texture2D aKey, dKey, sKey, wKey;
        private Texture2D pauseBreakKey;
        private Texture2D aAndDKey;

        public CloverKeyboardControlScheme(Game theGame) : base(theGame)
        {
        }

        public override void LoadContent()
        {
            // The Esc image is loaded twice: escape is returned by getNegate, and pause by
            // getPauseImage.
            this.escape = Game.Content.Load<Texture2D>("graphics/buttons/Key Esc");
            this.inventory = Game.Content.Load<Texture2D>("graphics/buttons/Key Tab");
            this.jump = Game.Content.Load<Texture2D>("graphics/buttons/Key Space");
            this.move = Game.Content.Load<Texture2D>("graphics/buttons/Key Arrows");
            this.pause = Game.Content.Load<Texture2D>("graphics/buttons/Key Esc");
            // The Ctrl image also serves as the affirm image returned by getAffirm.
            this.use = Game.Content.Load<Texture2D>("graphics/buttons/Key CTRL");

            this.aKey = Game.Content.Load<Texture2D>("graphics/buttons/Key A");
            this.dKey = Game.Content.Load<Texture2D>("graphics/buttons/Key D");
            this.sKey = Game.Content.Load<Texture2D>("graphics/buttons/Key S");
            this.wKey = Game.Content.Load<Texture2D>("graphics/buttons/Key W");
            this.pauseBreakKey = Game.Content.Load<Texture2D>("graphics/buttons/Key Pause_Break");
            this.aAndDKey = Game.Content.Load<Texture2D>("graphics/buttons/Key A and D");
        }

        public Texture2D getAKey()
        {
            return this.aKey;
        }

        public Texture2D getDKey()
        {
            return this.dKey;
        }

        public Texture2D getSKey()
        {
            return this.sKey;
        }

        public Texture2D getWKey()
        {
            return this.wKey;
        }

        public Texture2D getPauseBreakKey()
        {
            return this.pauseBreakKey;
        }

        public Texture2D getAAndDKey()
        {
            return this.aAndDKey;
        }

        public override Texture2D getAffirm()
        {
            return this.use;
        }

        public override Texture2D getNegate()
        {
            return this.escape;
        }

        public override bool useInstigated(ControllerChange controllers)
        {
            // Fires on a press of S, Enter, Down or either Ctrl. S and Down also count toward
            // downInstigated while held, so one press can report both actions.
            return controllers.wasPressed(Keys.S) || controllers.wasPressed(Keys.Enter)
                || controllers.wasPressed(Keys.Down) || controllers.wasPressed(Keys.LeftControl)
                || controllers.wasPressed(Keys.RightControl);
        }

        public override bool jumpInstigated(ControllerChange controllers)
        {
            // Fires on a press of W, Up or Space. Space also counts as affirm in menus.
            return controllers.wasPressed(Keys.W) || controllers.wasPressed(Keys.Up)
                || controllers.wasPressed(Keys.Space);
        }

        public override bool inventoryInstigated(ControllerChange controllers)
        {
            // Opening and closing are the same Tab press, so the key toggles the inventory. Both
            // checks return true on the same frame.
            return controllers.wasPressed(Keys.Tab);
        }

        public override bool inventoryTerminated(ControllerChange controllers)
        {
            return controllers.wasPressed(Keys.Tab);
        }

        public override bool pauseInstigated(ControllerChange controllers)
        {
            // Escape also counts as negate, so in menus it can both pause and go back.
            return controllers.wasPressed(Keys.Escape) || controllers.wasPressed(Keys.Pause);
        }

        public override bool runInstigated(ControllerChange controllers)
        {
            // The keyboard has no walk key, so running is always on and runTerminated is always
            // false.
            return true;
        }

        public override bool runTerminated(ControllerChange controllers)
        {
            return !this.runInstigated(controllers);
        }

        public override bool affirm(ControllerChange controllers)
        {
            // Space affirms here but is not a use key, while S and Down are use keys but do not
            // affirm.
            return controllers.wasPressed(Keys.Enter) || controllers.wasPressed(Keys.LeftControl)
                || controllers.wasPressed(Keys.RightControl) || controllers.wasPressed(Keys.Space);
        }

        public override bool negate(ControllerChange controllers)
        {
            // Back is Escape or B.
            return controllers.wasPressed(Keys.Escape) || controllers.wasPressed(Keys.B);
        }

        public override float getHorizontalMagnitude(ControllerChange controllers)
        {
            var result = 0.0f;

            // Left takes priority: holding A and D together gives -1, not 0. The result is only
            // ever -1, 0 or 1.
            if (controllers.isHeld(Keys.Left) || controllers.isHeld(Keys.A))
            {
                result = -1;
            }
            else if (controllers.isHeld(Keys.Right) || controllers.isHeld(Keys.D))
            {
                result = 1;
            }

            return result;
        }

        public override bool rightTerminated(ControllerChange controllers)
        {
            // This is true on every frame in which neither Right nor D is held, not just the frame
            // a key comes up.
            return !this.rightInstigated(controllers);
        }

        public override bool leftTerminated(ControllerChange controllers)
        {
            // True on the frame either Left or A is released, even if the other key is still held.
            return controllers.wasReleased(Keys.Left) || controllers.wasReleased(Keys.A);
        }

        public override bool rightInstigated(ControllerChange controllers)
        {
            return controllers.isHeld(Keys.Right) || controllers.isHeld(Keys.D);
        }

        public override bool leftInstigated(ControllerChange controllers)
        {
            return controllers.isHeld(Keys.Left) || controllers.isHeld(Keys.A);
        }

        public override bool downTerminated(ControllerChange controllers)
        {
            return controllers.wasReleased(Keys.Down) || controllers.wasReleased(Keys.S);
        }

        public override bool upTerminated(ControllerChange controllers)
        {
            return controllers.wasReleased(Keys.Up) || controllers.wasReleased(Keys.W);
        }

        public override bool downInstigated(ControllerChange controllers)
        {
            return controllers.isHeld(Keys.Down) || controllers.isHeld(Keys.S);
        }

        public override bool upInstigated(ControllerChange controllers)
        {
            return controllers.isHeld(Keys.Up) || controllers.isHeld(Keys.W);
        }

        /// <summary>
        /// Menu moves fire on key release rather than on press.
        /// </summary>
        public override bool menuUp(ControllerChange controllers)
        {
            return controllers.wasReleased(Keys.Up) || controllers.wasReleased(Keys.W);
        }

        public override bool menuDown(ControllerChange controllers)
        {
            return controllers.wasReleased(Keys.Down) || controllers.wasReleased(Keys.S);
        }

        public override bool menuLeft(ControllerChange controllers)
        {
            return controllers.wasReleased(Keys.Left) || controllers.wasReleased(Keys.A);
        }

        public override bool menuRight(ControllerChange controllers)
        {
            return controllers.wasReleased(Keys.Right) || controllers.wasReleased(Keys.D);
        }

        /// <summary>
        /// One keyboard serves every player, so the player index is not used.
        /// </summary>
        public override bool affirm(ControllerChange controllers, PlayerIndex player)
        {
            return this.affirm(controllers);
        }

        public override bool negate(ControllerChange controllers, PlayerIndex player)
        {
            return this.negate(controllers);
        }

        public override bool menuUp(ControllerChange controllers, PlayerIndex player)
        {
            return this.menuUp(controllers);
        }

        public override bool menuDown(ControllerChange controllers, PlayerIndex player)
        {
            return this.menuDown(controllers);
        }

        public override bool menuLeft(ControllerChange controllers, PlayerIndex player)
        {
            return this.menuLeft(controllers);
        }

        public override bool menuRight(ControllerChange controllers, PlayerIndex player)
        {
            return this.menuRight(controllers);
        }
    }
}
