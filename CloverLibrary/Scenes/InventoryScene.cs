/*
 * A menu scene that lists each bag slot of the active player as a text row and draws an arrow from
 * each row to the matching slot of the collapsed bag. Before each show it tints the movement
 * scene, rebuilds the menu from the bag, resets the selection and rebuilds the shortcuts. Affirm,
 * negate or an inventory-close input collapses the bag and hides the scene. A StorageMonitor
 * component is added at initialisation.
 */
namespace CloverLibrary.Scenes
{
    using System;
    using CloverLibrary.Actors;
    using CloverLibrary.Common;
    using CloverLibrary.Save;
    using CommonLibrary.common;
    using CommonLibrary.scenes;
    using CommonLibrary.terrain;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    public class InventoryScene : CentredCloverMenuScene
    {
        protected Texture2D arrowSmall;
        protected Texture2D arrowMedium;
        protected Texture2D arrowLarge;
        /// <summary>
        /// Arrows are indexed by row: row 0 gets the small arrow, row 1 the medium and row 2 the
        /// large.
        /// </summary>
        protected System.Collections.Generic.List<Texture2D> arrows;

        public InventoryScene(Game game)
            : base(game)
        {
            this.arrows = new System.Collections.Generic.List<Texture2D>();
            this.menu = new TextListMenu();
        }

        public void handleExit(Object sender, EventArgs arguments)
        {
            ((CloverPlayer)MapManager.getInstance().ActiveMap.Player).Bag.Expanded = false;
            SceneManager.getInstance().requestHide(this);
        }

        public override void Initialize()
        {
            base.Initialize();

            this.arrowSmall = this.Game.Content.Load<Texture2D>("graphics/ui/Arrow Small");
            this.arrowMedium = this.Game.Content.Load<Texture2D>("graphics/ui/Arrow Medium");
            this.arrowLarge = this.Game.Content.Load<Texture2D>("graphics/ui/Arrow Large");

            // The camera comes from the game services. getMenuArea and drawMenuItems both use it.
            this.camera = (Camera)(this.Game.Services.GetService(typeof(Camera)));

            this.addComponent(new StorageMonitor(this.Game));
        }

        public override void Draw(GameTime gameTime)
        {
            ((CloverPlayer)MapManager.getInstance().ActiveMap.Player).Bag.drawCollapsed(gameTime);

            base.Draw(gameTime);
        }

        protected override void doBeforeHide()
        {
            this.rumbler.stopAll();
        }

        protected override void doBeforeShow()
        {
            ((MovementScene)SceneManager.getInstance().PreloadedScenes[typeof(MovementScene)]).setInverseColourSaturationLevel(1);

            // A fresh menu on every show keeps rows from a previous visit from piling up.
            this.menu = new TextListMenu();

            ((CloverPlayer)MapManager.getInstance().ActiveMap.Player).Bag.BagState.SelectedIndex = 0;

            this.shortcuts.ClearShortcuts();
            // The shortcuts are cleared first so the Done shortcut is not added twice across
            // shows.
            this.setupShortcuts();

            foreach (Collectable item in ((CloverPlayer)MapManager.getInstance().ActiveMap.Player).BagState.Items)
            {
                // Empty slots are null and get the translated empty label, so each slot keeps its
                // own row.
                if (item != null)
                {
                    this.menu.addMenuItem(new MenuItem(item.getName(), null));
                }
                else
                {
                    this.menu.addMenuItem(new MenuItem(TranslationManager.CurrentTranslation().Translations["ui.label.empty"], null));
                }
            }

            this.initializeRenderingStuff();
            this.arrows.Clear();
            this.arrows.Add(this.arrowSmall);
            this.arrows.Add(this.arrowMedium);
            this.arrows.Add(this.arrowLarge);

            base.doBeforeShow();

            this.rumbler.stopAll();
        }

        public override void handleInput(ControllerChange controllers)
        {
            var scheme = (CloverControlScheme)ControlScheme.getPreferredScheme();

            // Tab both opens and closes the inventory on the keyboard, so the same key toggles it.
            if (scheme.affirm(controllers)
                || scheme.negate(controllers)
                || scheme.inventoryTerminated(controllers))
            {
                this.handleExit(null, null);
            }
        }

        protected override void setupShortcuts()
        {
            base.setupShortcuts();

            // The Done hint uses the negate image, which is Esc on the keyboard.
            this.shortcuts.AddShortcut(
                TranslationManager.CurrentTranslation().Translations["ui.label.done"],
                ((CloverControlScheme)ControlScheme.getPreferredScheme()).getNegate());
        }

        protected override Rectangle getMenuArea()
        {
            // The menu is as wide as the first item background and 80% of the view height, centred
            // horizontally and starting 20% down. For a 720 px view, that is 576 px tall starting
            // 144 px down.
            var defaultArea = new Rectangle(0, 0,
                this.allItemBackgrounds[0].Width, (int)(this.camera.getViewableArea().Height * .8f));

            defaultArea.X = (int)this.camera.getTopLeftIfICentreThis(defaultArea).X;
            defaultArea.Y = (int)(this.camera.getViewableArea().Y + (this.camera.getViewableArea().Height * .2f));
            return defaultArea;
        }

        protected override float getMenuSectionHeight(Rectangle menuArea)
        {
            // Three equal sections come from 90% of the height: (576 - 57.6) / 3 = 172.8 px each.
            return (menuArea.Height - (menuArea.Height * 0.1f)) / 3;
        }

        protected override Color getMenuItemColour(int index)
        {
            return Color.White;
        }

        protected override void drawMenuItems(Rectangle menuArea)
        {
            var locationY = 0.0f;

            var length = getStartingHorizontalItemOffset();
            var sectionHeight = this.getMenuSectionHeight(menuArea);

            // Rows are drawn last to first. Each row is placed by its index, so the order does not
            // change any position.
            for (int i = this.menu.getMenuItems().Count - 1; i >= 0; i--)
            {
                var colour = this.getMenuItemColour(i);

                var myItem = renderedItems[i];
                var dims = new Vector2(myItem.Width, myItem.Height);

                // The row top is 5% of the view height plus the area top plus i sections, centred
                // vertically inside its section.
                locationY = (this.camera.getViewableArea().Height * .05f) + menuArea.Y
                    + sectionHeight * i + (sectionHeight / 2 - dims.Y / 2);

                var topLeft = this.camera.getTopLeftIfICentreThis(dims);
                var imageTopLeft = new Vector2(topLeft.X + length, locationY);
                // The arrow is centred on bag slot i, and its bottom edge sits 20 px below the top
                // of the row's text.
                var arrowTopLeft = new Vector2(((CloverPlayer)MapManager.getInstance().ActiveMap.Player).Bag
                    .getItemPositionCentre(i).X - this.arrows[i].Width / 2,
                    imageTopLeft.Y + 20 - this.arrows[i].Height);

                this.getSpriteBatch().Draw(renderedItems[i], imageTopLeft, colour);
                this.getSpriteBatch().Draw(this.arrows[i], arrowTopLeft,  Color.White);

                // In a centred scene this offset stays zero.
                length = this.getHorizontalItemOffset(length);
            }
        }
    }
}
