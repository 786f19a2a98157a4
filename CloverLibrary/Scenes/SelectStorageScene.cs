/*
 * Shows a centred paper prompt asking for a storage device and reacts to the affirm and negate
 * inputs. Affirm sets a flag, and on each later input frame selectStorageDevice tries to open the
 * asynchronous Guide storage selector and polls its result. A chosen device enables saving, is
 * handed to the save manager, and the scene requests its own hide. Negate shows a confirmation
 * popup wired to disableSaveAndHide, which turns saving off and hides this scene. The body text is
 * re-wrapped from the current translation before every show, and Draw lays out the text, button
 * icons and labels from the same padding constants and font line spacing.
 */
using System;
using System.Collections.Generic;
using CloverLibrary.Common;
using CommonLibrary.common;
using CommonLibrary.scenes;
using CommonLibrary.terrain;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using CloverLibrary.Save;

namespace CloverLibrary.Scenes {
    /// <summary>
    /// Popup asking the player to pick a storage device; confirming opens the system selector,
    /// cancelling offers to play without saving.
    /// </summary>
    public class SelectStorageScene : GameScenePopup {

        /// <summary>
        /// LEFT_PADDING and BODY_TEXT_TOP are offsets from the background's top-left corner, shared
        /// by the body text, the button icons and their labels.
        /// </summary>
        public const int LEFT_PADDING = 118;
        public const int BODY_TEXT_TOP = 208;
        
        private Texture2D background;
        protected Rectangle textRectangle = new Rectangle(0, 0, 760, 315);
        /// <summary>
        /// Receives the out bounds from WrapLines in updateText.
        /// </summary>
        protected Rectangle wrappedBounds = new Rectangle(0, 0, 760, 315);
        /// <summary>
        /// Holds the pending selector call between input frames; it is read only while
        /// storageSelectorRequested is true.
        /// </summary>
        private IAsyncResult result;
        /// <summary>
        /// hasAffirmed keeps the selector flow running on each input frame until the player closes
        /// the selector without a device.
        /// </summary>
        private bool hasAffirmed;
        /// <summary>
        /// Once true, selectStorageDevice does nothing more, which stops selector attempts while a
        /// hide request is pending.
        /// </summary>
        private bool storageSelected;
        private bool storageSelectorRequested;
        /// <summary>
        /// Starts empty, so a Draw before doBeforeShow draws no body text.
        /// </summary>
        protected List<string> wrappedText;
        
        public SelectStorageScene(Game game) : base(game) {
            hasAffirmed = false;
            storageSelected = false;
            storageSelectorRequested = false;
            textRectangle = new Rectangle(0, 0, 760, 315);
            wrappedText = new List<string>();
        }
        
        public override void Initialize() {
            base.Initialize();
            background = getContentManager().Load<Texture2D>("graphics/ui/Generic Prompt Paper");
        }
        
        public override void Draw(GameTime gameTime) {
            Rectangle destination = new Rectangle();
            // The background is centred on the camera's view, and every later position in Draw and
            // drawButtons is relative to its top-left corner.
            Vector2 pauseTopLeft = camera.getTopLeftIfICentreThis(new Rectangle(0, 0, background.Width, background.Height));
            getSpriteBatch().Draw(background, pauseTopLeft, Color.White);
            Vector2 position = new Vector2(pauseTopLeft.X + LEFT_PADDING, pauseTopLeft.Y + BODY_TEXT_TOP);
            DialogueScene.DrawWrappedLines(wrappedText, TranslationManager.CurrentTranslation().Font, textRectangle, DialogueScene.TextAlignment.TopLeft, destination, getSpriteBatch(), position, Color.White, 0);
            drawButtons(gameTime, pauseTopLeft);
        }
        
        protected void drawButtons(GameTime gameTime, Vector2 pauseTopLeft) {
            CloverControlScheme scheme = (CloverControlScheme) ControlScheme.getPreferredScheme();
            // Buttons start three lines below the body text; their labels sit two line-heights
            // further right.
            Vector2 buttonPosition = new Vector2(pauseTopLeft.X + LEFT_PADDING, pauseTopLeft.Y + BODY_TEXT_TOP + TranslationManager.CurrentTranslation().Font.LineSpacing * 3);
            Vector2 textPosition = new Vector2(pauseTopLeft.X + LEFT_PADDING + TranslationManager.CurrentTranslation().Font.LineSpacing * 2, pauseTopLeft.Y + BODY_TEXT_TOP + TranslationManager.CurrentTranslation().Font.LineSpacing * 3);
            
            // Each drawButton or drawText call returns a position one line lower, so the affirm
            // and negate icons stack in two rows with the OK and Cancel labels beside them.
            buttonPosition = drawButton(scheme.getAffirm(), buttonPosition);
            buttonPosition = drawButton(scheme.getNegate(), buttonPosition);
            
            textPosition = drawText(TranslationManager.CurrentTranslation().Translations["ui.label.ok"], textPosition);
            textPosition = drawText(TranslationManager.CurrentTranslation().Translations["ui.label.cancel"], textPosition);
        }
        
        protected Vector2 drawText(string text, Vector2 position) {
            // Labels are drawn rotated 1.5 degrees about their top-left corner, the same angle
            // used for the button icons.
            getSpriteBatch().DrawString(TranslationManager.CurrentTranslation().Font, text, new Vector2(position.X, position.Y), Color.White, MathHelper.ToRadians(1.5f),
                                        Vector2.Zero, 1.0f, SpriteEffects.None, 1.0f);

            return new Vector2(position.X, position.Y + TranslationManager.CurrentTranslation().Font.LineSpacing);
        }
        
        protected Vector2 drawButton(Texture2D texture, Vector2 position) {
            // Buttons are drawn 44 pixels tall; with 60-pixel line spacing they are offset 8
            // pixels down to centre them, and never offset upwards.
            float difference = TranslationManager.CurrentTranslation().Font.LineSpacing - 44;
            float offset = MathHelper.Clamp((difference / 2), 0, TranslationManager.CurrentTranslation().Font.LineSpacing);
            // Scales any icon to the 44-pixel height; for example, a 64-pixel-tall texture is
            // drawn at 0.6875.
            float scale = 44f / texture.Height;
            getSpriteBatch().Draw(texture, new Vector2(position.X, position.Y + offset), null, Color.White, MathHelper.ToRadians(1.5f),
                                  Vector2.Zero, scale, SpriteEffects.None, 1.0f);

            return new Vector2(position.X, position.Y + TranslationManager.CurrentTranslation().Font.LineSpacing);
        }
        
        protected override void doBeforeHide() {
            
        }
        
        public override void doBeforeSleep() {
            
        }
        
        protected override void doBeforeShow() {
            updateText();
        }
        
        protected void updateText() {
            // Wrapping runs before each show, so a translation change between shows picks up the
            // new font and prompt text.
            wrappedText = DialogueScene.WrapLines(TranslationManager.CurrentTranslation().Font, textRectangle, TranslationManager.CurrentTranslation().Translations["ui.prompt.selectstorage"], out wrappedBounds);
        }
        
        public override void handleInput(ControllerChange controllers) {
            // Affirm is tested first, so if both inputs register in the same frame, negate is
            // ignored.
            if(CloverControlScheme.getPreferredScheme().affirm(controllers)) {
                hasAffirmed = true;
            } else if(CloverControlScheme.getPreferredScheme().negate(controllers)) {
                storageSelectorRequested = false;
                showNoSavePrompt();
            }
            
            // Checked every input frame, because the selector is asynchronous and its result is
            // polled here until it completes.
            if(hasAffirmed) {
                selectStorageDevice(controllers);
            }
        }
        
        private void selectStorageDevice(ControllerChange controllers) {
            if(!storageSelected) {
                // The selector cannot be opened while the Guide is already showing, so the request
                // is retried on later frames.
                if(!Guide.IsVisible && !storageSelectorRequested && !isSleeping()) {
                    storageSelectorRequested = true;    // Avoid the call beginning more than once...
                    // The call returns at once; the device is collected on a later frame, once
                    // result reports completion.
                    result = Guide.BeginShowStorageDeviceSelector(controllers.PrimaryIndex, null, null);
                }
            
                // A null device means the player closed the selector without choosing; the scene
                // returns to waiting for confirmation.
                if(storageSelectorRequested && result.IsCompleted) {
                    // EndShowStorageDeviceSelector is reached only after IsCompleted is true, so
                    // it is called on a finished operation.
                    StorageDevice selectedDevice = Guide.EndShowStorageDeviceSelector(result);
                    if(selectedDevice != null) {
                        doLoadingStuff(selectedDevice);
                    } else {
                        hasAffirmed = false;
                        storageSelectorRequested = false;
                    }
                }
            }
        }
        
        private void doLoadingStuff(StorageDevice selectedDevice) {
            // The cast throws InvalidCastException if the save manager instance is not a
            // SaveManager360, after SaveEnabled has already been set.
            SaveManagerAbstract.getInstance().SaveEnabled = true;
            ((SaveManager360) SaveManagerAbstract.getInstance()).Device = selectedDevice;
            storageSelectorRequested = false;
            // hasAffirmed stays true, so this flag is what stops selectStorageDevice from opening
            // the selector again.
            storageSelected = true;
            SceneManager.getInstance().requestHide(this);
        }
        
        private void showNoSavePrompt() {
            storageSelectorRequested = false;
            // The prompt receives disableSaveAndHide as its first handler and null as its second;
            // disableSaveAndHide hides this scene itself, not only the prompt.
            CloverConfirmationScene prompt = new CloverConfirmationScene(Game, TranslationManager.CurrentTranslation().Translations["ui.prompt.nosignin"], new EventHandler(disableSaveAndHide), null);
            SceneManager.getInstance().requestShow(prompt);            
        }
        
        /// <summary>
        /// Marking storage as selected stops any pending selector poll before the scene hides.
        /// </summary>
        public void disableSaveAndHide(object sender, EventArgs arguments) {
            storageSelected = true;
            SaveManagerAbstract.getInstance().SaveEnabled = false;
            SceneManager.getInstance().requestHide(this);
        }
    }
}
