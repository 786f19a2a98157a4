/*
 * Provides a popup menu scene that pre-renders each menu item, made of a random plank, its shadow
 * and a centred label, into its own render target. It draws the items stacked down the screen with
 * a subclass-chosen sideways offset, and on each show drops them in one by one with a 200 ms
 * timer. Subclasses must assign menu before Initialize, because render targets are created per
 * item there. renderTargets, renderedItems, itemBackgrounds and yOffsets are all indexed by menu
 * item. Input moves the selection, forwards select, left and right to the menu, and hides the
 * scene on negate.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

using CommonLibrary.actionhandlers;
using CommonLibrary.common;
using CommonLibrary.scenes;
using System.Collections.Generic;
using CommonLibrary.terrain;
using System;
using CommonLibrary.persistence;

namespace CloverLibrary.Scenes
{
    public abstract class CloverMenuScene : GameScenePopup
    {
        /// <summary>
        /// The shadow is drawn 16 px right of and below the plank, so every render target is 16 px
        /// larger in each dimension to hold it.
        /// </summary>
        public const int SHADOW_OFFSET = 16;

        /// <summary>
        /// Tints chosen in getMenuItemColour: half-transparent white for enabled items,
        /// half-transparent dark grey for disabled ones, opaque white for the selection.
        /// </summary>
        private Color enabled;
        private Color disabled;
        private Color selected;

        protected Texture2D itemBackgroundShadow;

        protected SpriteFont font;
        protected SpriteFont fontSmall;

        /// <summary>
        /// One render target per menu item, counted when initializeRenderingStuff last ran.
        /// </summary>
        private List<RenderTarget2D> renderTargets;
        /// <summary>
        /// Textures taken from the matching render targets; Draw uses these, not the targets.
        /// </summary>
        protected List<Texture2D> renderedItems;

        protected TextListMenu menu;

        /// <summary>
        /// Receives the back buffer each time the menu is shown.
        /// </summary>
        private ResolveTexture2D previousScene;

        protected List<Texture2D> allItemBackgrounds;
        /// <summary>
        /// The plank picked for each item, chosen again at random on every show.
        /// </summary>
        protected List<Texture2D> itemBackgrounds;

        private Random randomiser;

        protected MenuShortcutComponent shortcuts;

        /// <summary>
        /// Vertical offset per item while it drops in; 0 means resting in place.
        /// </summary>
        protected List<float> yOffsets;
        protected float yOffset;
        /// <summary>
        /// Index of the item whose drop is currently animating.
        /// </summary>
        protected int currentItem;
        protected Timer dropTimer;

        protected CloverMenuScene(Game game)
            : base(game)
        {
            enabled = new Color(255, 255, 255, 128);
            disabled = new Color(64, 64, 64, 128);
            selected = Color.White;

            allItemBackgrounds = new List<Texture2D>();
            itemBackgrounds = new List<Texture2D>();

            renderedItems = new List<Texture2D>();
            renderTargets = new List<RenderTarget2D>();

            randomiser = new Random();
            shortcuts = new MenuShortcutComponent(game);

            yOffsets = new List<float>();
        }

        public override void Initialize()
        {
            base.Initialize();

            setupShortcuts();
            base.addComponent(shortcuts);

            // LineSpacing is changed on the shared font objects, so other users of the same fonts
            // see 51 and 28 too.
            font = TranslationManager.CurrentTranslation().Font;
            font.LineSpacing = 51;
            fontSmall = getContentManager().Load<SpriteFont>("Booter - Zero Zero (Small)");
            fontSmall.LineSpacing = 28;

            allItemBackgrounds.Add(getContentManager().Load<Texture2D>("graphics/ui/Large Plank 1"));
            allItemBackgrounds.Add(getContentManager().Load<Texture2D>("graphics/ui/Large Plank 2"));
            allItemBackgrounds.Add(getContentManager().Load<Texture2D>("graphics/ui/Large Plank 3"));
            allItemBackgrounds.Add(getContentManager().Load<Texture2D>("graphics/ui/Large Plank 4"));
            allItemBackgrounds.Add(getContentManager().Load<Texture2D>("graphics/ui/Large Plank 5"));

            itemBackgroundShadow = getContentManager().Load<Texture2D>("graphics/ui/Plank Shadow");

            camera = (Camera)Game.Services.GetService(typeof(Camera));

            // Must run after the planks load, because the target size comes from the largest
            // plank, and after menu exists, because it makes one target per item.
            initializeRenderingStuff();

            // The timer's two handlers animate the current item and then move on to the next,
            // giving a 200 ms drop per item.
            dropTimer = new Timer(200, new EventHandler(doDuringDrop), new EventHandler(doAfterDrop), Game);

            // Render target contents are lost on a device reset, so every item is flagged for
            // re-rendering on the next Update.
            GraphicsDevice.DeviceReset += resetHandler;
        }

        public void resetHandler(object sender, EventArgs args)
        {
            for (int i = 0; i < menu.getMenuItems().Count; i++)
            {
                menu.getMenuItems()[i].ChangedSinceLastRender = true;
            }
        }

        public void doDuringDrop(object sender, EventArgs args)
        {
            Rectangle menuArea = getMenuArea();
            float menuItemHeight = getMenuSectionHeight(menuArea);

            float menuItemY;

            // currentItem is always a valid index here because doBeforeShow fills renderedItems
            // and yOffsets before resetting it to 0 and starting the timer.
            Texture2D renderedItem = renderedItems[currentItem];
            Vector2 menuItemDimensions = new Vector2(renderedItem.Width, renderedItem.Height);

            menuItemY = (camera.getViewableArea().Height * 0.05f) + (menuItemHeight * currentItem) + ((menuItemHeight / 2f) - (menuItemDimensions.Y / 2f));

            // Adding menuItemY to (height - menuItemY) just gives the viewable height, so the
            // offset runs from the full screen height above up to zero as the 200 ms timer
            // completes.
            yOffsets[currentItem] = -(menuItemY + (camera.getViewableArea().Height - menuItemY)) * dropTimer.PercentCompleteInverse();
        }

        /// <summary>
        /// Ends the current drop at rest, then restarts the timer for the next item; with four
        /// items the whole menu settles after about 800 ms.
        /// </summary>
        public void doAfterDrop(object sender, EventArgs args)
        {
            yOffsets[currentItem] = 0;

            if (currentItem == menu.getMenuItems().Count - 1) return;

            currentItem += 1;
            dropTimer.Reset();
            dropTimer.Start();
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            dropTimer.Update(gameTime);

            // Only items flagged as changed are redrawn into their targets, which keeps per-frame
            // rendering cheap.
            for (int i = 0; i < menu.getMenuItems().Count; i++)
            {
                if (menu.getMenuItems()[i].ChangedSinceLastRender)
                {
                    renderItem(i);
                }
            }
        }

        /// <summary>
        /// Re-renders every item whatever its flag; the signature lets it be used as an event
        /// handler.
        /// </summary>
        public void renderAll(object sender, EventArgs args)
        {
            for (int i = 0; i < menu.getMenuItems().Count; i++)
            {
                renderItem(i);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            if (!isSleeping())
            {
                // Shortcut hints are shown only while the scene is awake.
                shortcuts.Visible = true;
                Rectangle menuArea = getMenuArea();

                drawMenuItems(menuArea);
            }
            else
            {
                shortcuts.Visible = false;
            }

            base.Draw(gameTime);
        }

        public override void handleInput(ControllerChange controllers)
        {
            ControlScheme control = ControlScheme.getPreferredScheme();

            // Down and up are exclusive, as are left and right, but select and negate are checked
            // on their own, so several can act in one frame.
            if (control.menuDown(controllers))
            {
                menu.selectNext();

                rumbler.addEvent(new RumbleEvent(100, 1.0f, 1.0f));

                Cue tinkGood = XACTSoundManager.getInstance().PlayCue("Clonk");
                tinkGood.SetVariable("Volume", Settings.getInstance().State.EffectsVolume);
            }
            else if (control.menuUp(controllers))
            {
                menu.selectPrevious();

                rumbler.addEvent(new RumbleEvent(100, 1.0f, 1.0f));

                Cue tinkGood = XACTSoundManager.getInstance().PlayCue("Clonk");
                tinkGood.SetVariable("Volume", Settings.getInstance().State.EffectsVolume);
            }

            if (control.affirm(controllers))
            {
                menu.handleSelected(new MenuEventArgs(MenuEventArgs.Input.SELECT));
            }
            
            if (control.menuLeft(controllers))
            {
                menu.handleSelected(new MenuEventArgs(MenuEventArgs.Input.LEFT));
            }
            else if (control.menuRight(controllers))
            {
                menu.handleSelected(new MenuEventArgs(MenuEventArgs.Input.RIGHT));
            }
            
            // Negate always closes the popup, whatever item is selected.
            if (control.negate(controllers))
            {
                SceneManager.getInstance().requestHide(this);

                Cue tinkBad = XACTSoundManager.getInstance().PlayCue("Clonk Bad");
                tinkBad.SetVariable("Volume", Settings.getInstance().State.EffectsVolume);
            }
        }

        protected virtual void setupShortcuts()
        {
            // Subclasses call this first and then add their own shortcuts to the cleared list.
            shortcuts.ClearShortcuts();
        }

        #region Private methods

        protected override void doBeforeShow()
        {
            setupShortcuts();

            yOffsets.Clear();

            itemBackgrounds.Clear();
            for (int i = 0; i < menu.getMenuItems().Count; i++)
            {
                // Picks a plank for each item before rendering, since renderItem reads
                // itemBackgrounds by index.
                itemBackgrounds.Add(allItemBackgrounds[randomiser.Next(0, allItemBackgrounds.Count)]);
            }

            try
            {
                // If the resolve throws, every render target, texture and the resolve texture are
                // rebuilt at the current back buffer size and the resolve is tried once more.
                GraphicsDevice.ResolveBackBuffer(previousScene);
            }
            catch (Exception)
            {
                initializeRenderingStuff();
                GraphicsDevice.ResolveBackBuffer(previousScene);
            }

            for(int i = 0; i < menu.getMenuItems().Count; i++)
            {
                renderItem(i);

                // Each item starts one full viewable height above its slot, off screen, until its
                // turn to drop.
                yOffsets.Add(-camera.getViewableArea().Height);
            }

            currentItem = 0;

            dropTimer.Start();
        }

        protected Boolean wasAffirmed(EventArgs arguments)
        {
            Boolean result = false;

            if (arguments is MenuEventArgs)
            {
                MenuEventArgs menuEventArguments = (MenuEventArgs)arguments;
                // Only a select counts; left, right or any non-menu argument gives false.
                result = menuEventArguments.getInput() == MenuEventArgs.Input.SELECT;
            }

            return result;
        }

        /// <summary>
        /// Returns the overall menu area.
        /// </summary>
        /// <returns>A rectangle.</returns>
        protected virtual Rectangle getMenuArea()
        {
            // The menu is as wide as the first plank and as tall as the view, centred by the
            // camera.
            Rectangle result = new Rectangle(0, 0, 
                allItemBackgrounds[0].Width, 
                camera.getViewableArea().Height);

            Vector2 topLeft = camera.getTopLeftIfICentreThis(result);
            result.X = (int)topLeft.X;
            result.Y = (int)topLeft.Y;

            return result;
        }

        /// <summary>
        /// Returns the height of each menu section.
        /// </summary>
        /// <param name="menuArea">The area the menu uses.</param>
        /// <returns>A float value.</returns>
        protected virtual float getMenuSectionHeight(Rectangle menuArea)
        {
            // Splits 90% of the area height evenly: a 720 px area with 4 items gives 648 / 4 = 162
            // px per slot.
            return (menuArea.Height - (menuArea.Height * 0.10f)) / menu.getMenuItems().Count;
        }

        /// <summary>
        /// Gets the colour of the menu item at the specified index.
        /// </summary>
        /// <param name="index">The index of the menu item.</param>
        /// <returns>A colour.</returns>
        protected virtual Color getMenuItemColour(int index)
        {
                Color result = enabled;

                if (!menu.getMenuItems()[index].Enabled)
                {
                    result = disabled;
                }

                // Checked last, so a selected item is opaque white even when it is disabled.
                if (index == menu.getSelectedIndex())
                {
                    result = selected;
                }

                return result;
        }

        /// <summary>
        /// All targets use the largest width and height over all five planks, so any random plank
        /// fits any item.
        /// </summary>
        private Vector2 getMaxBackgroundDimensions()
        {
            Vector2 result = Vector2.Zero;

            for (int i = 0; i < allItemBackgrounds.Count; i++)
            {
                if (allItemBackgrounds[i].Width > result.X)
                {
                    result.X = allItemBackgrounds[i].Width;
                }

                if (allItemBackgrounds[i].Height > result.Y)
                {
                    result.Y = allItemBackgrounds[i].Height;
                }
            }

            return result;
        }

        protected void initializeRenderingStuff()
        {
            Vector2 maxBackgroundDimensions = getMaxBackgroundDimensions();

            // Old targets, textures and the resolve texture are disposed before new ones are made,
            // so a rebuild does not leave the previous ones alive.
            renderTargets.ForEach(target => target.Dispose());
            renderedItems.ForEach(item => item.Dispose());
            renderTargets.Clear();
            renderedItems.Clear();
            if (previousScene != null)
            {
                previousScene.Dispose();
            }

            for (int i = 0; i < menu.getMenuItems().Count; i++)
            {
                // For example, planks of at most 600 x 120 give 616 x 136 targets; contents are
                // preserved between renders.
                renderTargets.Add(new RenderTarget2D(GraphicsDevice, (int)maxBackgroundDimensions.X + SHADOW_OFFSET, (int)maxBackgroundDimensions.Y + SHADOW_OFFSET, 1, SurfaceFormat.Color, GraphicsDevice.PresentationParameters.MultiSampleType, GraphicsDevice.PresentationParameters.MultiSampleQuality, RenderTargetUsage.PreserveContents));
                
                // Placeholder textures; renderItem swaps each for its target's texture.
                renderedItems.Add(new Texture2D(Game.GraphicsDevice, (int)maxBackgroundDimensions.X + SHADOW_OFFSET, (int)maxBackgroundDimensions.Y + SHADOW_OFFSET, 1, TextureUsage.None, SurfaceFormat.Color));
            }

            previousScene = new ResolveTexture2D(GraphicsDevice, GraphicsDevice.PresentationParameters.BackBufferWidth, GraphicsDevice.PresentationParameters.BackBufferHeight, 1, SurfaceFormat.Color);
        }

        protected abstract float getStartingHorizontalItemOffset();

        protected abstract float getHorizontalItemOffset(float previousOffset);

        protected virtual void drawMenuItems(Rectangle menuArea)
        {
            float menuItemY;
            // The subclass sets the first sideways shift and how it changes from item to item.
            float menuItemX = getStartingHorizontalItemOffset();
            float menuItemHeight = getMenuSectionHeight(menuArea);

            for (int i = 0; i < menu.getMenuItems().Count; i++)
            {
                Color tint = getMenuItemColour(i);

                Texture2D renderedItem = renderedItems[i];
                Vector2 menuItemDimensions = new Vector2(renderedItem.Width, renderedItem.Height);

                // 5% top margin, plus the area top, plus the item's slot, plus centring in that
                // slot: with 720 px, 162 px slots and 136 px items, item 1 sits at 36 + areaY +
                // 162 + 13.
                menuItemY = (camera.getViewableArea().Height * 0.05f) + menuArea.Y + (menuItemHeight * i) + ((menuItemHeight / 2f) - (menuItemDimensions.Y / 2f));

                Vector2 menuItemPosition = camera.getTopLeftIfICentreThis(menuItemDimensions);
                // The item is centred horizontally, then moved by the zigzag shift and its current
                // drop offset.
                Vector2 menuPosition = new Vector2(menuItemPosition.X + menuItemX, menuItemY + yOffsets[i]);

                getSpriteBatch().Draw(renderedItems[i], menuPosition, tint);

                menuItemX = getHorizontalItemOffset(menuItemX);
            }
        }

        private void renderItem(int index)
        {
            // Draws into this item's own target so the result can be reused every frame until it
            // changes.
            GraphicsDevice.SetRenderTarget(0, renderTargets[index]);
            GraphicsDevice.Clear(Color.TransparentBlack);

            SpriteBatch batch = getSpriteBatch();

            batch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);

            Texture2D background = itemBackgrounds[index];

            string text = menu.getMenuItems()[index].Label;
            Vector2 textMeasurements = TranslationManager.CurrentTranslation().Font.MeasureString(text);

            // Centres the label in the plank area, leaving out the shadow margin; the halving of
            // the target size is integer division.
            Vector2 textPosition = new Vector2(((renderTargets[index].Width - SHADOW_OFFSET) / 2) - textMeasurements.X / 2f,
                ((renderTargets[index].Height - SHADOW_OFFSET) / 2) - textMeasurements.Y / 2f);

            Vector2 backgroundPosition = Vector2.Zero;

            Vector2 backgroundShadowPosition = new Vector2(backgroundPosition.X + SHADOW_OFFSET, backgroundPosition.Y + SHADOW_OFFSET);

            // The shadow goes first so the plank covers all of it but the offset edge.
            batch.Draw(itemBackgroundShadow, backgroundShadowPosition, Color.White);
            batch.Draw(background, backgroundPosition, Color.White);

            try
            {
                // If drawing the label throws, the error is logged and the item keeps its plank
                // and shadow without text.
                batch.DrawString(TranslationManager.CurrentTranslation().Font, menu.getMenuItems()[index].Label, textPosition, Color.White);
            }
            catch (Exception e)
            {
                Console.Out.WriteLine("b0rk when writing text for menu item: " + menu.getMenuItems()[index].Label + "\n" + e);
            }
            batch.End();

            // Drawing goes back to the back buffer before the texture is read from the target.
            GraphicsDevice.SetRenderTarget(0, null);
            GraphicsDevice.Clear(Color.TransparentBlack);

            renderedItems[index] = renderTargets[index].GetTexture();

            // Clearing the flag stops Update from re-rendering this item until something marks it
            // again.
            menu.getMenuItems()[index].ChangedSinceLastRender = false;
        }

        #endregion
    }

    /// <summary>
    /// Makes the items zigzag: the shift runs 60, -60, 60 and so on, so each item sits on the other
    /// side of the centre from the one before.
    /// </summary>
    public abstract class WonkyCloverMenuScene : CloverMenuScene, DrawAbovePaper
    {
        protected WonkyCloverMenuScene(Game game)
            : base(game)
        { }

        protected override float getStartingHorizontalItemOffset()
        {
            return 60;
        }

        protected override float getHorizontalItemOffset(float previousOffset)
        {
            return -previousOffset;
        }
    }
}
