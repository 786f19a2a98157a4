/*
 * Shows a conversation as a popup page that slides in from the top. SetScript supplies the Script,
 * doBeforeShow measures every line to fix the page height, and handleInput advances or skips lines
 * until the script runs out and the scene hides. Each line's translated text is wrapped once by
 * the static WrapLines and drawn every frame by the static DrawWrappedLines, which
 * WrapAndDrawString also combines. Update recomputes page and text positions from the camera view
 * each frame and starts audio held back during the slide-in. For NPC lines, Draw renders the
 * speaker into an offscreen target and shows a cropped strip of it through a hole in the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using CommonLibrary.common;
using Microsoft.Xna.Framework.Graphics;
using CommonLibrary.scenes;
using CloverLibrary.Dialogue;
using CommonLibrary.actors;
using CloverLibrary.Common;
using Microsoft.Xna.Framework.Audio;
using CloverLibrary.Actors;
using CloverLibrary.Save;
using CommonLibrary.terrain;

namespace CloverLibrary.Scenes
{
    /// <summary>
    /// Dialogue Scene for in-game conversations. Draws the dialogue background, the lines as they proceed and an image of the relevant NPC.
    /// </summary>
    public class DialogueScene : GameScenePopup, DrawAbovePaper
    {
        //position variables
        public const int ACTOR_RECTANGLE_WIDTH = 134;
        public const int ACTOR_RECTANGLE_HEIGHT = 125;
        public const int ACTOR_RECTANGLE_TOP_OFFSET = 20;
        public const int ACTOR_RENDERTARGET_WIDTH = 220;
        public const int ACTOR_RENDERTARGET_HEIGHT = 220;

        public const int ACTOR_TEXT_LEFT = 258;     //relative to dialoguebackground
        public const int ACTOR_TEXT_TOP = 92;       //relative to dialoguebackground
        public const int DIALOGUE_TEXT_MARGIN_BOTTOM = 100; //relative to dialoguebackground
        public const int DIALOGUE_TEXT_LEFT = 320;  //relative to dialoguebackground
        public const int DIALOGUE_TEXT_TOP = 172;   //relative to dialoguebackground
        public const int DIALOGUE_TEXT_WIDTH_MAX = 678; //relative to dialoguebackground
        public const int HOLE_TOP_OFFSET = 83;  //relative to dialoguebackground
        public const int HOLE_LEFT_OFFSET = 20; //relative to dialoguebackground
        /// <summary>
        /// calculateMaxHeight raises maxTextHeight to this value whenever the script contains any
        /// NPC line, so NPC pages keep at least this text height even when every line is short.
        /// </summary>
        public const int MIN_TEXT_HEIGHT_NPC = 102;
        public const int MIN_TEXT_HEIGHT_NARRATOR = 0;
        public const int PROMPT_NEXT_TOP_OFFSET = 800;  //relative to dialoguebackground
        public const int PROMPT_NEXT_LEFT_OFFSET = 1040;    //relative to dialoguebackground
        public const int PROMPT_SKIP_TOP_OFFSET = 750;  //relative to dialoguebackground
        public const int PROMPT_SKIP_LEFT_OFFSET = 1040;    //relative to dialoguebackground

        //enums
        /// <summary>
        /// Enumerates text alignments, horizontal and vertical, relative to PaperText.SpriteBatch origins, taking into account font direction.
        /// </summary>
        public enum TextAlignment { Top, Left, Middle, Right, Bottom, TopLeft, TopRight, BottomLeft, BottomRight }

        //variables for loading content
        private SpriteFont actorFont, defaultFont, uiFont;
        private Dictionary<string, SpriteFont> fonts;
        private Texture2D background, hole, holeBackground, promptBackground;
        private Color promptColour, textColour;

        //variables for animating/drawing the current line
        private bool transitioningIn = false;
        /// <summary>
        /// Recomputed from the camera view on every Update. viewablePageHeight is how many pixels
        /// at the bottom of the background texture stay on screen; the rest of the texture sits
        /// above the view.
        /// </summary>
        private int backgroundLeft, backgroundTop, viewablePageHeight;
        /// <summary>
        /// Vertical offset of the text below relativeTop. It is DIALOGUE_TEXT_TOP for NPC lines,
        /// and Update switches it to ACTOR_TEXT_TOP for narrator lines, which have no name drawn
        /// above them.
        /// </summary>
        private int offsetFromRelativeTop = DIALOGUE_TEXT_TOP;
        /// <summary>
        /// Height of the tallest wrapped line in the current script, set by calculateMaxHeight
        /// before each show. It fixes the page size for the whole conversation, so the page keeps
        /// one height across its lines.
        /// </summary>
        private int maxTextHeight = 0;
        /// <summary>
        /// Set when a line's audio was requested during the slide-in; Update plays that audio once
        /// the MoveInTransition has finished.
        /// </summary>
        private bool cueWaiting = false;
        private Cue currentCue;
        /// <summary>
        /// True only while currentCue is playing and not paused. It is passed to the actor's draw
        /// strategy, so the head animates only while speech is heard.
        /// </summary>
        private bool shouldAnimateHead = false;
        /// <summary>
        /// These two are static, so the last cue name and its start time, in milliseconds of total
        /// game time, are shared by every DialogueScene instance and remain after the scene hides.
        /// </summary>
        public static string lastCueName = null;
        public static double lastCueFired = 0;
        private Script script;
        private SpeechLine line;
        /// <summary>
        /// Lines of the current speech after wrapping to the text width, produced by WrapLines in
        /// handleCurrentLine.
        /// </summary>
        private List<string> wrappedText = new List<string>();
        private Rectangle textRectangle;
        /// <summary>
        /// Screen y of the top of the visible part of the page; the actor name, the hole and the
        /// text are all positioned downward from here.
        /// </summary>
        private int relativeTop;
        private Rectangle wrappedTextBounds;
        /// <summary>
        /// Offscreen target the speaking actor is drawn into. Its format is reused for waistUp and
        /// previousScene, so it must exist before constructPreviousScene runs.
        /// </summary>
        private RenderTarget2D actorRenderTarget;
        private Texture2D waistUp;
        /// <summary>
        /// Copy of the back buffer taken just before switching to actorRenderTarget, and redrawn
        /// afterwards so the frame drawn so far reappears after the switch.
        /// </summary>
        private ResolveTexture2D previousScene;

        /// <summary>
        /// Set by the handleCurrentLineAudio overload that has no GameTime. The next Update stamps
        /// lastCueFired with the current total game time and then clears this flag.
        /// </summary>
        bool cueFiredNeedsSetting = false;
        /// <summary>
        /// Set when a hide is requested, cleared by SetScript, and read through Finished().
        /// </summary>
        private bool finished;

        /// <summary>
        /// Creates a new DialogueScene.
        /// </summary>
        /// <param name="game"></param>
        public DialogueScene(Game game)
            : base(game)
        {
            // Warm tint for the prompt highlight texture; an alpha of 128 draws it at about half
            // opacity.
            promptColour = new Color(255, 230, 172, 128);
            textColour = Color.White;
            fonts = new Dictionary<string, SpriteFont>();
            addComponent(new StorageMonitor(Game));
        }

        /// <summary>
        /// Initializes the DialogueScene and loads necessary content.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            background = getContentManager().Load<Texture2D>("graphics/ui/Dialogue Background New");
            hole = getContentManager().Load<Texture2D>("graphics/ui/Paper Hole");
            holeBackground = getContentManager().Load<Texture2D>("graphics/ui/Paper Hole Background");
            promptBackground = getContentManager().Load<Texture2D>("graphics/ui/Dialogue Prompt Highlight");
            actorFont = getContentManager().Load<SpriteFont>("menu");
            // LineSpacing is changed on the loaded font object itself. ContentManager returns its
            // cached instance for a repeated asset name, so other users of the same font also see
            // this spacing.
            actorFont.LineSpacing = 62;
            defaultFont = TranslationManager.CurrentTranslation().Font;
            // WrapLines and DrawWrappedLines advance by font.LineSpacing per line. When this same
            // font object is passed to them, this value sets the height each wrapped line of
            // dialogue adds.
            defaultFont.LineSpacing = 51;
            uiFont = getContentManager().Load<SpriteFont>("Booter - Zero Zero (Small)");
            uiFont.LineSpacing = 28;

            // The camera's viewable area anchors every screen position computed in this scene.
            camera = (Camera)Game.Services.GetService(typeof(Camera));

            // Created before constructPreviousScene, because that method reads this target's
            // Format.
            actorRenderTarget = new RenderTarget2D(GraphicsDevice, ACTOR_RENDERTARGET_WIDTH, ACTOR_RENDERTARGET_HEIGHT, 1, SurfaceFormat.Color, GraphicsDevice.PresentationParameters.MultiSampleType, GraphicsDevice.PresentationParameters.MultiSampleQuality);
            // Initial texture the size of the render target; drawAndResolveActor replaces it with
            // the target's contents each time an NPC is drawn.
            waistUp = new Texture2D(Game.GraphicsDevice, actorRenderTarget.Width, actorRenderTarget.Height, 1, TextureUsage.None, actorRenderTarget.Format);

            constructPreviousScene();

            // A device reset rebuilds the back-buffer-sized resolve texture through resetHandler.
            GraphicsDevice.DeviceReset += new EventHandler(resetHandler);
        }

        /// <summary>
        /// Handles a device reset by constructing a new resolve surface.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public void resetHandler(object sender, EventArgs args)
        {
            constructPreviousScene();
        }

        /// <summary>
        /// Constructs a new resolve surface, which holds the scene before the rest of the dialogue is drawn, so the actor can be drawn without the background getting in the way.
        /// </summary>
        private void constructPreviousScene()
        {
            // Any earlier surface is disposed first, so repeated resets do not keep old textures
            // allocated.
            if (previousScene != null)
            {
                previousScene.Dispose();
            }
            // Sized to the current back buffer, since ResolveBackBuffer copies the whole back
            // buffer into it, and the size can change after a device reset.
            previousScene = new ResolveTexture2D(GraphicsDevice, GraphicsDevice.PresentationParameters.BackBufferWidth, GraphicsDevice.PresentationParameters.BackBufferHeight, 1, actorRenderTarget.Format);
        }

        #region Overridden methods

        /// <summary>
        /// Updates the DialogueScene, including current line drawing positions.
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // Reset each frame and then chosen from the current line's type before any positions
            // are computed, because updateBackgroundPosition reads it.
            offsetFromRelativeTop = DIALOGUE_TEXT_TOP;
            if (line != null && line is NarratorSpeechLine)
            {
                offsetFromRelativeTop = ACTOR_TEXT_TOP;
            }

            // Order matters here: updateTextRectangle uses relativeTop, which
            // updateBackgroundPosition sets.
            updateBackgroundPosition();
            updateTextRectangle();

            // Once the slide-in has finished, audio that was queued during it is played with the
            // real game time.
            if (Transition != null && Transition.Finished && Transition is MoveInTransition)
            {
                transitioningIn = false;
                if (cueWaiting)
                {
                    handleCurrentLineAudio(gameTime);
                }
            }

            // Turns a deferred cue start into a timestamp. The cue itself started on an earlier
            // call, so this stamp can be up to one frame late.
            if (cueFiredNeedsSetting)
            {
                lastCueFired = gameTime.TotalGameTime.TotalMilliseconds;
                cueFiredNeedsSetting = false;
            }

            // Re-evaluated each frame, so head animation stops as soon as the cue ends or is
            // paused.
            if (currentCue != null && currentCue.IsPlaying && !currentCue.IsPaused)
                shouldAnimateHead = true;
                     else
                shouldAnimateHead = false;

            // Playing time keeps counting while a conversation is open. The active map's player
            // must be a CloverPlayer, or the cast throws InvalidCastException.
            CloverPlayer clover = (CloverPlayer)(MapManager.getInstance().ActiveMap.Player);
            clover.PlayTime += gameTime.ElapsedGameTime.TotalMilliseconds;
        }

        /// <summary>
        /// Update the positioning of the background, which depends on the length of the longest line in the conversation.
        /// </summary>
        private void updateBackgroundPosition()
        {
            // Example: an NPC script with maxTextHeight 102 gives 172 + 100 + 102 = 374 visible
            // pixels; a narrator line uses 92 instead of 172, giving 294.
            viewablePageHeight = offsetFromRelativeTop + DIALOGUE_TEXT_MARGIN_BOTTOM + maxTextHeight;
            // Centres the background horizontally within the view.
            backgroundLeft = camera.getViewableArea().X + (camera.getViewableArea().Width - background.Width) / 2;
            // Places the texture so its bottom edge lies viewablePageHeight below the top of the
            // view, leaving the rest above the screen.
            backgroundTop = camera.getViewableArea().Y - background.Height + viewablePageHeight;
            
            // OffsetLeft and OffsetTop from the base class shift the whole page after it has been
            // positioned.
            backgroundLeft += OffsetLeft;
            backgroundTop += OffsetTop;

            // This works out to the view top plus OffsetTop. For example, with view Y 0, OffsetTop
            // 0 and a background of height H, backgroundTop is 374 - H and relativeTop is 0.
            relativeTop = backgroundTop + (background.Height - viewablePageHeight);
        }

        /// <summary>
        /// Only X, Y and Width are set. X is measured from the view's left edge, Y from
        /// relativeTop, and Width is the wrap width that WrapLines uses.
        /// </summary>
        private void updateTextRectangle()
        {
            textRectangle.X = camera.getViewableArea().Left + DIALOGUE_TEXT_LEFT;
            textRectangle.Y = relativeTop + offsetFromRelativeTop;
            textRectangle.Width = DIALOGUE_TEXT_WIDTH_MAX;
        }

        #region Drawing

        /// <summary>
        /// Draws the DialogueScene, including dialogue background and current line
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            //if there is a line...
            if (line != null)
            {
                //draw background
                getSpriteBatch().Draw(background, new Vector2(backgroundLeft, backgroundTop), Color.White);

                //if this isn't the narrator talking, draw the face of the current actor
                if (line is NPCSpeechLine)
                {
                    // The draw order gives the layering: name, then the hole's backing, then the
                    // actor, then the hole frame over the actor so the actor appears inside the
                    // hole.
                    drawActorName();
                    getSpriteBatch().Draw(holeBackground, new Vector2(backgroundLeft + HOLE_LEFT_OFFSET, relativeTop + HOLE_TOP_OFFSET), Color.White);
                    // drawActor ends and restarts the sprite batch, so everything drawn before
                    // this call is flushed and carried through previousScene.
                    drawActor(gameTime);
                    getSpriteBatch().Draw(hole, new Vector2(backgroundLeft + HOLE_LEFT_OFFSET, relativeTop + HOLE_TOP_OFFSET), Color.White);
                }

                getSpriteBatch().Draw(hole, textRectangle, Color.Black);
                // The text uses the translation font rather than defaultFont, matching the font
                // WrapLines measured with in handleCurrentLine.
                DrawWrappedLines(wrappedText, TranslationManager.CurrentTranslation().Font, textRectangle, TextAlignment.TopLeft, wrappedTextBounds, getSpriteBatch(), Vector2.Zero, textColour, 0);
                
                // The skip prompt appears only for skippable scripts that still have lines to
                // come.
                if (script.Skippable && script.hasAnotherLine())
                {
                    drawSkipPrompt();
                }

                // The next prompt always appears; on the last line its label switches to the done
                // text.
                drawNextPrompt();
            }
        }

        private void drawActorName()
        {
            // The name uses actorFont, sits ACTOR_TEXT_LEFT pixels right of the view's left edge,
            // and is tilted by a fixed small angle.
            getSpriteBatch().DrawString(actorFont, script.ActorName, new Vector2(ACTOR_TEXT_LEFT + camera.getViewableArea().Left, relativeTop + ACTOR_TEXT_TOP), Color.White, MathHelper.ToRadians(-6.89f), Vector2.Zero, 1, SpriteEffects.None, 0);
        }

        private void drawActor(GameTime gameTime)
        {
            // Looks up the speaking actor by the script's identifier; the object must be an Actor,
            // or the cast throws.
            Actor actor = (Actor)ObjectIndex.getInstance().getObject(script.ActorIdentifer);
            // Example: (220 - 134) / 2 = 43, so a 134-pixel-wide strip is taken from the middle of
            // the 220-pixel target.
            float actorLeft = (actorRenderTarget.Width - ACTOR_RECTANGLE_WIDTH) / 2;

            drawAndResolveActor(actor, gameTime);

            //draw the render target
            Vector2 position = new Vector2(backgroundLeft + HOLE_LEFT_OFFSET + actorLeft, relativeTop + HOLE_TOP_OFFSET + 38 + ACTOR_RECTANGLE_TOP_OFFSET);
            // The source rectangle crops waistUp to that central strip, 105 pixels tall. Adding
            // actorLeft to the position keeps the strip where it sat in the target.
            getSpriteBatch().Draw(waistUp, position, new Rectangle((int)actorLeft, 0, ACTOR_RECTANGLE_WIDTH, 105), Color.White);
        }

        private void drawAndResolveActor(Actor actor, GameTime gameTime)
        {
            AbstractActorDrawStrategy drawStrategy = actor.DrawStrategy;
            // Used below to shift the actor so its dialogue centre lands at a fixed x inside the
            // target.
            float horizontalCentre = drawStrategy.getHorizontalCentreForDialogue(actor);

            // The caller's batch must be ended before resolving the back buffer and switching
            // render targets.
            getSpriteBatch().End();

            //get things to draw on
            GraphicsDevice.ResolveBackBuffer(previousScene);
            // The back buffer was copied into previousScene just before this switch, so the frame
            // drawn so far can be redrawn afterwards.
            GraphicsDevice.SetRenderTarget(0, actorRenderTarget);
            // A transparent clear means only the actor's own pixels show when waistUp is drawn
            // over the hole backing.
            GraphicsDevice.Clear(Color.TransparentBlack);

            //draw onto that thing
            getSpriteBatch().Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);
            // shouldAnimateHead lets the strategy animate the head while the line's cue is
            // playing.
            drawStrategy.DrawDialogueBits(gameTime, getSpriteBatch(), actor.getTexture(), actor, new Vector2(115 - horizontalCentre, 2), shouldAnimateHead);
            getSpriteBatch().End();

            //restore the basic render target
            GraphicsDevice.SetRenderTarget(0, null);

            //get the render target's contents
            waistUp = actorRenderTarget.GetTexture();

            //carry on drawing with the rest of the scene
            getSpriteBatch().Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);
            // Restores the frame drawn before the actor, in screen space without the camera
            // matrix, since the resolved copy is already in screen coordinates.
            getSpriteBatch().Draw(previousScene, Vector2.Zero, Color.White);
            getSpriteBatch().Draw(previousScene, Vector2.Zero, Color.White);
            getSpriteBatch().End();
            // Leaves a batch open with the camera matrix, because the rest of Draw keeps drawing
            // through getSpriteBatch() after this returns.
            getSpriteBatch().Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None, camera.getMatrix());
        }

        private void drawNextPrompt()
        {
            Texture2D affirmButton = ControlScheme.getPreferredScheme().getAffirm();
            // Scales the affirm button so its height equals uiFont.LineSpacing; for example, with
            // LineSpacing 28 and a 64-pixel button the ratio is 0.4375.
            float affirmButtonExpansionRatio = (float)uiFont.LineSpacing / (float)affirmButton.Height;
            Vector2 scaledAffirmVector = affirmButtonExpansionRatio * new Vector2(affirmButton.Width, affirmButton.Height);
            String promptText = TranslationManager.CurrentTranslation().Translations["ui.label.next"];
            if (!script.hasAnotherLine())
            {
                promptText = TranslationManager.CurrentTranslation().Translations["ui.label.done"];
            }
            Vector2 nextTextVector = uiFont.MeasureString(promptText);
            // The prompt's width is the scaled button, a gap of half the line spacing (14 pixels
            // with integer division) and the label; its height is the taller of button and label.
            Vector2 promptSize = new Vector2(scaledAffirmVector.X + (uiFont.LineSpacing / 2) + nextTextVector.X, Math.Max(scaledAffirmVector.Y, nextTextVector.Y));
            // The label's top-left is fixed relative to the background, and everything else in the
            // prompt is laid out from it.
            Vector2 textPosition = new Vector2(backgroundLeft + PROMPT_NEXT_LEFT_OFFSET, backgroundTop + PROMPT_NEXT_TOP_OFFSET);
            // Subtracting promptSize makes the whole prompt end where the label ends, which puts
            // the button to the label's left.
            Vector2 promptPosition = textPosition + (nextTextVector - promptSize);
            // Centres the button vertically against the label.
            promptPosition = new Vector2(promptPosition.X, promptPosition.Y + (nextTextVector.Y - scaledAffirmVector.Y) / 2);
            Vector2 promptBackgroundSize = new Vector2(promptBackground.Width, promptBackground.Height);
            // Centres the highlight texture on the prompt box. The next line removes the button's
            // vertical shift, so the highlight is centred on the unshifted box.
            Vector2 promptBackgroundPosition = promptPosition + (promptSize / 2) - (promptBackgroundSize / 2);
            promptBackgroundPosition = new Vector2(promptBackgroundPosition.X, promptBackgroundPosition.Y - (nextTextVector.Y - scaledAffirmVector.Y) / 2);

            getSpriteBatch().Draw(promptBackground, promptBackgroundPosition, promptColour);
            getSpriteBatch().Draw(affirmButton, promptPosition, null, Color.White, 0, Vector2.Zero, affirmButtonExpansionRatio, SpriteEffects.None, 0);
            getSpriteBatch().DrawString(uiFont, promptText, textPosition, textColour, 0, Vector2.Zero, 1, SpriteEffects.None, 0);
        }

        private void drawSkipPrompt()
        {
            // Mirrors drawNextPrompt with the negate button and the skip label, placed
            // PROMPT_SKIP_TOP_OFFSET below the background top, above the next prompt.
            Texture2D negateButton = ControlScheme.getPreferredScheme().getNegate();
            float negateButtonExpansionRatio = (float)uiFont.LineSpacing / (float)negateButton.Height;
            Vector2 scaledNegateVector = negateButtonExpansionRatio * new Vector2(negateButton.Width, negateButton.Height);
            Vector2 skipTextVector = uiFont.MeasureString(TranslationManager.CurrentTranslation().Translations["ui.label.skip"]);
            Vector2 promptSize = new Vector2(scaledNegateVector.X + (uiFont.LineSpacing / 2) + skipTextVector.X, Math.Max(scaledNegateVector.Y, skipTextVector.Y));
            Vector2 textPosition = new Vector2(backgroundLeft + PROMPT_NEXT_LEFT_OFFSET, backgroundTop + PROMPT_SKIP_TOP_OFFSET);
            Vector2 promptPosition = textPosition + (skipTextVector - promptSize);
            promptPosition = new Vector2(promptPosition.X, promptPosition.Y + (skipTextVector.Y - scaledNegateVector.Y) / 2);
            Vector2 promptBackgroundSize = new Vector2(promptBackground.Width, promptBackground.Height);
            Vector2 promptBackgroundPosition = promptPosition + (promptSize / 2) - (promptBackgroundSize / 2);
            promptBackgroundPosition = new Vector2(promptBackgroundPosition.X, promptBackgroundPosition.Y - (skipTextVector.Y - scaledNegateVector.Y) / 2);

            getSpriteBatch().Draw(promptBackground, promptBackgroundPosition, promptColour);
            getSpriteBatch().Draw(negateButton, promptPosition, null, Color.White, 0, Vector2.Zero, negateButtonExpansionRatio, SpriteEffects.None, 0);
            getSpriteBatch().DrawString(uiFont, TranslationManager.CurrentTranslation().Translations["ui.label.skip"], textPosition, textColour, 0, Vector2.Zero, 1, SpriteEffects.None, 0);
        }

        #endregion Drawing

        protected override void doBeforeHide()
        {
        }

        public override void doOnRequestHide()
        {
            // Slides the page back out toward the top.
            Transition = new MoveOutTransition { MoveTo = "up", Duration = 300 };
            Transition.start();

            if (currentCue != null && currentCue.IsPlaying)
            {
                // Speech is cut off at once, so it does not continue after the dialogue closes.
                currentCue.Stop(AudioStopOptions.Immediate);
            }

            // Marks the conversation as over for callers that poll Finished().
            finished = true;
        }

        protected override void doBeforeShow()
        {
            // Set before handleCurrentLine so the first line's cue is queued rather than played
            // until the slide-in ends.
            transitioningIn = true;
            // Must run before handleCurrentLine. It walks every script line, leaving line on the
            // last one and clearing wrappedText, and handleCurrentLine then replaces both with the
            // current line.
            calculateMaxHeight();
            handleCurrentLine();
            Transition = new MoveInTransition { StartFrom = "up", Duration = 300 };
            Transition.start();
            // Positions are computed now so the first frame uses the new page height rather than
            // the previous conversation's.
            updateBackgroundPosition();
            updateTextRectangle();
            shouldAnimateHead = false;
        }

        public override void handleInput(ControllerChange controllers)
        {
            // The preferred scheme must be a CloverControlScheme, or the cast throws.
            CloverControlScheme scheme = (CloverControlScheme)ControlScheme.getPreferredScheme();

            // For skippable scripts, negate hides the scene. Control still falls through to the
            // advance check below, where negate is not an advance key for skippable scripts.
            if (script.Skippable && scheme.negate(controllers))
            {
                getSceneManager().requestHide(this);
            }

            // Use, inventory close or jump advance the script; negate also advances when the
            // script cannot be skipped.
            if (scheme.useInstigated(controllers) || scheme.inventoryTerminated(controllers) || scheme.jumpInstigated(controllers) || (!script.Skippable && scheme.negate(controllers)))
            {
                // When nextLine returns false there is no following line, so the scene hides
                // instead of showing a new one.
                if (!script.nextLine())
                {
                    getSceneManager().requestHide(this);
                    return;
                }
                handleCurrentLine();
            }
        }

        #endregion Overriden methods

        /// <summary>
        /// Gets the last cue fired by this scene.
        /// </summary>
        /// <returns></returns>
        public string getLastCueName()
        {
            // Returns the static value, so it reflects the last cue fired by any DialogueScene.
            return lastCueName;
        }

        /// <summary>
        /// Sets the script to draw.
        /// </summary>
        /// <param name="newScript"></param>
        public void SetScript(Script newScript)
        {
            // Must be called before the scene is shown, since doBeforeShow reads the script; the
            // script is reset on every assignment.
            finished = false;
            script = newScript;
            script.reset();
        }

        public bool Finished()
        {
            return finished;
        }

        /// <summary>
        /// Updates the DialogueScene with the appropriate line.
        /// </summary>
        private void handleCurrentLine()
        {
            // The text rectangle is refreshed first because WrapLines wraps to its width.
            updateTextRectangle();
            line = script.getCurrentLine();
            wrappedTextBounds = new Rectangle();
            // The text comes from the current translation by LineID and is wrapped once per line
            // rather than on every frame.
            wrappedText = WrapLines(TranslationManager.CurrentTranslation().Font, textRectangle, TranslationManager.CurrentTranslation().Translations[line.LineID], out wrappedTextBounds);
            // Uses the overload without GameTime, so the cue's start time is stamped on the next
            // Update.
            handleCurrentLineAudio();
        }

        /// <summary>
        /// Calculates how tall the tallest lines in the script will be.
        /// </summary>
        private void calculateMaxHeight()
        {
            bool containsNPC = false;
            updateTextRectangle();

            maxTextHeight = 0;
            // For an empty script the loop does nothing and maxTextHeight stays 0.
            for (int i = 0; i < script.Lines.Count; i++)
            {
                line = script.Lines[i];
                wrappedText.Clear();
                string text = TranslationManager.CurrentTranslation().Translations[line.LineID];
                Rectangle possibleBounds = new Rectangle();
                // Only the measured bounds are used; the returned lines are discarded.
                WrapLines(TranslationManager.CurrentTranslation().Font, textRectangle, text, out possibleBounds);
                if (possibleBounds.Height > maxTextHeight)
                {
                    maxTextHeight = possibleBounds.Height;
                }
                if (line is NPCSpeechLine)
                {
                    containsNPC = true;
                }
            }
            // Example: with a line spacing of 51, an NPC script whose tallest line wraps to one
            // line is raised from 51 to 102, while a narrator-only script keeps 51.
            if (containsNPC && maxTextHeight < MIN_TEXT_HEIGHT_NPC)
            {
                maxTextHeight = MIN_TEXT_HEIGHT_NPC;
            }
        }

        /// <summary>
        /// Handles the playing of audio cues for the current line. If there's a transition occuring, adds the cue to a queue for fading in at the end of the transition.
        /// </summary>
        private void handleCurrentLineAudio(GameTime gameTime)
        {
            // During the slide-in the cue is only flagged; Update calls the GameTime overload
            // again once the transition has finished.
            if (!transitioningIn)
            {
                // Any previous line's speech stops immediately before the new cue starts.
                if (currentCue != null && currentCue.IsPlaying)
                {
                    currentCue.Stop(AudioStopOptions.Immediate);
                }
                // A cue plays only if one exists under the LineID and the current line is not a
                // SilentNPCSpeechLine; otherwise cueWaiting keeps its value.
                if (XACTSoundManager.getInstance().CueExists(line.LineID) && !(script.getCurrentLine() is SilentNPCSpeechLine))
                {
                    lastCueName = line.LineID;
                    lastCueFired = gameTime.TotalGameTime.TotalMilliseconds;
                    currentCue = XACTSoundManager.getInstance().PlayCue(line.LineID);
                    cueWaiting = false;
                }
            }
            else
            {
                cueWaiting = true;
            }
        }

        /// <summary>
        /// Same steps as the overload above, but with no GameTime the start time is deferred
        /// through cueFiredNeedsSetting.
        /// </summary>
        private void handleCurrentLineAudio()
        {
            if (!transitioningIn)
            {
                if (currentCue != null && currentCue.IsPlaying)
                {
                    currentCue.Stop(AudioStopOptions.Immediate);
                }
                if (XACTSoundManager.getInstance().CueExists(line.LineID) && !(script.getCurrentLine() is SilentNPCSpeechLine))
                {
                    lastCueName = line.LineID;
                    cueFiredNeedsSetting = true;
                    currentCue = XACTSoundManager.getInstance().PlayCue(line.LineID);
                    cueWaiting = false;
                }
            }
            else
            {
                cueWaiting = true;
            }
        }

        /// <summary>
        /// Draws with no rotation.
        /// </summary>
        public static void WrapAndDrawString(SpriteBatch sb, SpriteFont font, string text, Rectangle rectangle, Color colour, TextAlignment align, bool performWordWrap, Vector2 offset)
        {
            WrapAndDrawString(sb, font, text, rectangle, colour, align, performWordWrap, offset, 0);
        }

        public static void WrapAndDrawString(SpriteBatch sb, SpriteFont font, string text, Rectangle desiredRectangle, Color colour, TextAlignment align, bool performWordWrap, Vector2 offset, float rotation)
        {
            // Null or empty text draws nothing.
            if (text == null)
            {
                return;
            }
            if (text == string.Empty)
            {
                return;
            }
            Rectangle actualRectangle = new Rectangle();
            // Wraps to desiredRectangle's width, then draws using the measured bounds for vertical
            // alignment.
            List<string> lines = WrapLines(font, desiredRectangle, text, out actualRectangle);
            DrawWrappedLines(lines, font, desiredRectangle, align, actualRectangle, sb, offset, colour, rotation);
        }

        /// <summary>
        /// actualBounds only supplies a height for vertical alignment; horizontal alignment is
        /// worked out per line from that line's own measured width.
        /// </summary>
        public static void DrawWrappedLines(List<string> lines, SpriteFont font, Rectangle desiredBounds, TextAlignment align, Rectangle actualBounds, SpriteBatch sb, Vector2 offset, Color colour, float rotation)
        {
            Vector2 drawPoint = new Vector2(desiredBounds.X, desiredBounds.Y);
            int horizontalAlign = 0;
            // horizontalAlign is 0 for left, 1 for centred and 2 for right. Top variants keep
            // desiredBounds.Y, bottom variants end the block at desiredBounds.Bottom, and Left,
            // Middle and Right centre it vertically.
            switch (align)
            {
                case TextAlignment.Bottom:
                    drawPoint.Y = desiredBounds.Bottom - actualBounds.Height;
                    horizontalAlign = 1;
                    break;
                case TextAlignment.BottomLeft:
                    drawPoint.Y = desiredBounds.Bottom - actualBounds.Height;
                    horizontalAlign = 0;
                    break;
                case TextAlignment.BottomRight:
                    drawPoint.Y = desiredBounds.Bottom - actualBounds.Height;
                    horizontalAlign = 2;
                    break;
                case TextAlignment.Left:
                    // Example: Y 100, Height 200 and a 102-pixel block give 100 + 100 - 51 = 149.
                    drawPoint.Y = desiredBounds.Y + (desiredBounds.Height / 2) - (actualBounds.Height / 2);
                    horizontalAlign = 0;
                    break;
                case TextAlignment.Middle:
                    drawPoint.Y = desiredBounds.Y + (desiredBounds.Height / 2) - (actualBounds.Height / 2);
                    horizontalAlign = 1;
                    break;
                case TextAlignment.Right:
                    drawPoint.Y = desiredBounds.Y + (desiredBounds.Height / 2) - (actualBounds.Height / 2);
                    horizontalAlign = 2;
                    break;
                case TextAlignment.Top:
                    horizontalAlign = 1;
                    break;
                case TextAlignment.TopLeft:
                    horizontalAlign = 0;
                    break;
                case TextAlignment.TopRight:
                    horizontalAlign = 2;
                    break;
            }

            for (int i = 0; i < lines.Count; i++)
            {
                string line = lines[i];
                Vector2 measurements = font.MeasureString(line);
                switch (horizontalAlign)
                {
                    case 0:
                        drawPoint.X = desiredBounds.X;
                        break;
                    case 1:
                        // Example: X 320, width 678 and a 300-pixel line give 320 + 339 - 150 =
                        // 509.
                        drawPoint.X = desiredBounds.X + ((desiredBounds.Width / 2) - (measurements.X / 2));
                        break;
                    case 2:
                        drawPoint.X = desiredBounds.Right - measurements.X;
                        break;
                }
                // offset is added only at draw time, and rotation turns each line about its own
                // draw point because the origin is zero.
                sb.DrawString(font, line, drawPoint + offset, colour, rotation, Vector2.Zero, 1, SpriteEffects.None, 0);
                // Lines advance straight down by LineSpacing, whatever the rotation.
                drawPoint.Y += font.LineSpacing;
            }
        }

        /// <summary>
        /// Splits the text on newlines, then repeatedly moves the last word of an over-wide line
        /// onto the next line until each line fits or has no space left.
        /// </summary>
        public static List<string> WrapLines(SpriteFont fnt, Rectangle desiredDimensions, string text, out Rectangle actualDimensions)
        {
            List<string> lines = new List<string>();
            // Splitting an empty string yields one empty line, so empty text still measures as one
            // line high.
            lines.AddRange(text.Split('\n'));
            // The result keeps desiredDimensions' X and Y, while Width and Height are rebuilt from
            // the measured lines.
            actualDimensions = desiredDimensions;
            actualDimensions.Width = 0;
            actualDimensions.Height = 0;
            int i = 0;
            // While true, words split off the current line go into the line created for them, so
            // later words are prepended to it rather than each getting a new line; it resets
            // whenever a line is accepted.
            bool addedALine = false;
            while (i < lines.Count)
            {
                string line = lines[i];
                Vector2 lineMeasurements = fnt.MeasureString(line);
                if (lineMeasurements.X > desiredDimensions.Width)
                {
                    string builderLine = string.Empty;
                    // A trailing space is trimmed before searching so the last word, not an empty
                    // string, is split off; the space is then put back between that word and the
                    // following text.
                    if (line.EndsWith(" "))
                    {
                        builderLine = " ";
                        line = line.TrimEnd();
                    }
                    int lastSpaceIndex = line.LastIndexOf(" ");
                    if (lastSpaceIndex != -1)
                    {
                        string wrappedLine = line.Substring(lastSpaceIndex + 1);
                        // Example where only 'aa ' fits: 'aa bb cc' moves 'cc' to a new line,
                        // then, still too wide as 'aa bb ', moves 'bb', leaving 'aa ' here and 'bb
                        // cc' after it.
                        if (i == lines.Count - 1)
                        {
                            lines.Add(wrappedLine);
                            addedALine = true;
                        }
                        else if (addedALine)
                        {
                            lines[i + 1] = wrappedLine + builderLine + lines[i + 1];
                        }
                        else
                        {
                            // A word split from a line that already had following text, such as
                            // the next newline-separated line, gets its own inserted line, so it
                            // is not joined to that text.
                            lines.Insert(i + 1, wrappedLine);
                            addedALine = true;
                        }
                        // The kept part keeps its trailing space and is measured again on the next
                        // pass of the loop.
                        lines[i] = line.Substring(0, lastSpaceIndex + 1);
                    }
                    else
                    {
                        // A too-wide line with no space is accepted at full width, so Width can
                        // exceed desiredDimensions.Width.
                        addedALine = false;
                        lineMeasurements = fnt.MeasureString(lines[i]);
                        if (lineMeasurements.X > actualDimensions.Width)
                        {
                            actualDimensions.Width = (int)lineMeasurements.X;
                        }
                        actualDimensions.Height += fnt.LineSpacing;
                        i++;
                    }
                }
                else
                {
                    addedALine = false;
                    lineMeasurements = fnt.MeasureString(lines[i]);
                    if (lineMeasurements.X > actualDimensions.Width)
                    {
                        actualDimensions.Width = (int)lineMeasurements.X;
                    }
                    // Each accepted line adds one LineSpacing to Height, so n lines give n *
                    // LineSpacing.
                    actualDimensions.Height += fnt.LineSpacing;
                    i++;
                }
            }
            return lines;
        }
    }
}
