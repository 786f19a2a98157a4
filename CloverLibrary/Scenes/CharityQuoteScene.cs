/*
 * Shows a timed, translated charity quote page over its own music, then hands control to the
 * press-start scene. Update accumulates elapsed milliseconds, loads the quote text during the
 * first 17 seconds, and asks the scene manager to hide this scene in the one-second window after
 * that. The hide request starts a two-second fade, and doBeforeHide stops the music and requests
 * the press-start scene. Draw centres a 1152 x 648 text box on the camera and tints the text with
 * the fade colour's alpha, so the words fade together with the transition. Input is ignored, so
 * the page cannot be skipped.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

using CommonLibrary.common;
using CommonLibrary.scenes;

namespace CloverLibrary.Scenes
{
    public class CharityQuoteScene : GameScene
    {
        /// <summary>
        /// Milliseconds each quote page stays up before the hide is requested.
        /// </summary>
        public const int PAGE_DURATION = 17000;
        public const int FADE_DURATION = 1000;
        public const int QUOTE_ONE_START = 0;
        public const int QUOTE_TWO_START = PAGE_DURATION;

        private Texture2D activeLogo;
        private String activeQuote;
        private Double elapsedTime;
        private SpriteFont font;
        private Boolean hideRequested;
        private Texture2D logo1;
        private Texture2D logo2;

        public CharityQuoteScene(Game game) : base(game) 
        {
            elapsedTime = 0;
            hideRequested = false;
        }

        public override void Initialize()
        {
            base.Initialize();
            
            // The line spacing is set on the loaded font object, so it affects every use of that
            // same loaded font.
            font = getContentManager().Load<SpriteFont>("menu");
            font.LineSpacing = 62;
            logo1 = Game.Content.Load<Texture2D>("graphics/Clover1UP");
            logo2 = Game.Content.Load<Texture2D>("graphics/Intrepid Fox 682");

            Music = XACTSoundManager.getInstance().GetCue("Quote Theme");
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // Elapsed time is only ever added to, so the page timing is measured from
            // construction.
            elapsedTime += gameTime.ElapsedGameTime.TotalMilliseconds;

            if (elapsedTime > QUOTE_ONE_START && elapsedTime < (QUOTE_ONE_START + PAGE_DURATION))
            {
                activeQuote = TranslationManager.CurrentTranslation().Translations["ui.quote.charity1"];
                // Turns literal backslash-n sequences in the translation text into real line
                // breaks for the wrapping code.
                activeQuote = activeQuote.Replace("\\n", "\n");
            }

            // The hide is requested only between 17000 and 18000 ms, and only while no transition
            // is running, so the request is not repeated on every frame of that window.
            if (!isTransitioning() && (elapsedTime > PAGE_DURATION) && (elapsedTime < PAGE_DURATION + FADE_DURATION))
            {
                SceneManager.getInstance().requestHide(this);
                hideRequested = true;
            }
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            if (!isSleeping())
            {
                Vector2 topLeft = camera.getTopLeftIfICentreThis(new Vector2(1152, 648));
                Rectangle textArea = new Rectangle((int)topLeft.X, (int)topLeft.Y, 1152, 648);
                // Text colour is fixed; only its alpha follows FadeColour.
                DialogueScene.WrapAndDrawString(getSpriteBatch(), font, activeQuote, textArea, new Color(197, 131, 62, FadeColour.A), DialogueScene.TextAlignment.Middle, true, Vector2.Zero);

                if(activeLogo != null)
                {
                    // Puts the logo's bottom-right corner at (1024, 576) inside the 1152 x 648
                    // box, 128 px in from the right edge and 72 px up from the bottom.
                    Vector2 logoPosition = new Vector2(topLeft.X + 1024 - activeLogo.Width, topLeft.Y + 576 - activeLogo.Height);
                    getSpriteBatch().Draw(activeLogo, logoPosition, FadeColour);
                }
            }
        }

        public override void handleAudioOnShow()
        {
            // Skips playback when the cue is already playing, so showing the scene again does not
            // restart the theme.
            if (!Music.IsPlaying)
            {
                XACTSoundManager.getInstance().PlayMusic(Music);
            }
        }

        public override void doOnRequestHide()
        {
            Transition = new FadeInTransition(false);
            Transition.Duration = 2000;
            Transition.start();
        }

        protected override void doBeforeHide()
        {
            if (Music.IsPlaying)
            {
                Music.Stop(AudioStopOptions.Immediate);
            }

            // Leaving this scene always moves on to the press-start scene.
            SceneManager.getInstance().requestShow(typeof(PressStartSceneAbstract));
        }

        protected override void doBeforeShow()
        {
            // Applies the saved music volume before the show transition starts.
            XACTSoundManager.getInstance().SetMusicVolume(Settings.getInstance().State.MusicVolume); 

            Transition = new FadeOutTransition(false);
            Transition.Duration = 2000;
            Transition.start();
        }

        public override void handleInput(ControllerChange controllers)
        {
        }
    }
}
