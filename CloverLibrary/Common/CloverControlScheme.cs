/*
 * An abstract control scheme that adds gameplay actions on top of ControlScheme: jump, use,
 * inventory open and close, pause, and run start and stop. Each action is a check against a
 * ControllerChange. Button images for on-screen hints are held in protected texture fields.
 * Subclasses implement the checks and fill those fields. The getters return the fields as they
 * are, so each is null until a subclass assigns it.
 */
namespace CloverLibrary.Common
{
    using CommonLibrary.common;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    public abstract class CloverControlScheme : ControlScheme
    {
        protected Texture2D inventory;
        protected Texture2D jump;
        protected Texture2D move;
        protected Texture2D pause;
        protected Texture2D use;

        protected CloverControlScheme(Game theGame)
            : base(theGame)
        {
        }

        /// <summary>
        /// Each check returns true when the action is triggered by the given controller change.
        /// Subclasses decide whether that means a press, a hold or a release.
        /// </summary>
        public abstract bool jumpInstigated(ControllerChange controllers);

        public abstract bool useInstigated(ControllerChange controllers);

        public abstract bool inventoryInstigated(ControllerChange controllers);

        public abstract bool inventoryTerminated(ControllerChange controllers);

        public abstract bool pauseInstigated(ControllerChange controllers);

        public abstract bool runInstigated(ControllerChange controllers);

        public abstract bool runTerminated(ControllerChange controllers);

        public Texture2D getInventoryImage()
        {
            return this.inventory;
        }

        public Texture2D getJumpImage()
        {
            return this.jump;
        }

        public Texture2D getMoveImage()
        {
            return this.move;
        }

        public Texture2D getPauseImage()
        {
            return this.pause;
        }

        public Texture2D getUseImage()
        {
            return this.use;
        }
    }
}
