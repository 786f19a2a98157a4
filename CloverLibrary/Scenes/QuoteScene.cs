/*
 * Runs a timed quote sequence in which elapsed milliseconds decide the text shown. A play-time
 * line, when the scene is built with a playtime, shows until 12000 ms, the first quote until 29000
 * ms, and then the second quote with its reference. Fade transitions start in the second before
 * and the second after each switch. At 45000 ms the scene requests its own hide, once. A hide runs
 * a 2000 ms fade, and doBeforeHide queues a CharityQuoteScene; input has no effect.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using CloverLibrary.Save;
using CommonLibrary.common;
using CommonLibrary.scenes;

namespace CloverLibrary.Scenes
{
    public class QuoteScene : GameScene
    {
        public const int PLAY_TIME_DURATION = 12000;
        /// <summary>
        /// One quote page lasts 29000 − 12000 = 17000 ms, and this value also sets how long the
        /// second quote stays before the hide request.
        /// </summary>
        public const int PAGE_DURATION      = 17000;
        public const int FADE_DURATION      = 1000;
        public const int QUOTE_ONE_START    = 12000;
        public const int QUOTE_TWO_START    = 29000;

        private string activeQuote;
        private double elapsedTime;
        private SpriteFont font;
        private bool hideRequested;
        private TimeSpan playtime;

        public QuoteScene(Game game) : base(game)
        {
            elapsedTime = 0;
            hideRequested = false;
        }

        /// <summary>
        /// Does not chain to the other constructor, so elapsedTime and hideRequested keep their
        /// defaults of 0 and false.
        /// </summary>
        public QuoteScene(Game game, TimeSpan thePlaytime) : base(game)
        {
            this.playtime = thePlaytime;
            // Hours include whole days: 1 day 2 h 5 min 7 s renders as the label followed by ":
            // 26hrs 5mins 7s".
            this.activeQuote = TranslationManager.CurrentTranslation().Translations["ui.label.totalplaytime"] + ": " + (playtime.Days * 24 + playtime.Hours) + "hrs " + playtime.Minutes + "mins " + playtime.Seconds + "s";
        }

        public override void Initialize()
        {
            base.Initialize();

            this.font = this.getContentManager().Load<SpriteFont>("menu");
            this.font.LineSpacing = 62;

            this.Music = XACTSoundManager.getInstance().GetCue("Quote Theme");
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            elapsedTime += gameTime.ElapsedGameTime.TotalMilliseconds;

            // Both comparisons are strict, so on a frame landing exactly on 12000 or 29000 ms the
            // previous text stays for that frame.
            if (elapsedTime > QUOTE_ONE_START && elapsedTime < QUOTE_TWO_START)
                this.activeQuote = TranslationManager.CurrentTranslation().Translations["ui.quote.goering1"];
            else if (elapsedTime > QUOTE_TWO_START)
                this.activeQuote = TranslationManager.CurrentTranslation().Translations["ui.quote.goering2"] + "\n\n" + TranslationManager.CurrentTranslation().Translations["ui.quote.reference"];


            // Each guard requires !isTransitioning() so that a fade starts once per window rather
            // than every frame. For example, a fade-in starting at 11200 ms runs until about 12200
            // ms, and only then does the 12000–13000 fade-out check succeed.
            if (!isTransitioning() && (elapsedTime > (QUOTE_ONE_START - FADE_DURATION)) && (elapsedTime < QUOTE_ONE_START))
            {
                this.Transition = new FadeInTransition(false); 
                this.Transition.Duration = QuoteScene.FADE_DURATION;
                this.Transition.start();
            }
            if (!isTransitioning() && (elapsedTime > QUOTE_ONE_START) && ((elapsedTime < (QUOTE_ONE_START + FADE_DURATION))))
            {
                this.Transition = new FadeOutTransition(false);
                this.Transition.Duration = QuoteScene.FADE_DURATION;
                this.Transition.start();
            }
            if (!isTransitioning() && (elapsedTime > (QUOTE_TWO_START - FADE_DURATION)) && elapsedTime < QUOTE_TWO_START)
            {
                this.Transition = new FadeInTransition(false);
                this.Transition.Duration = QuoteScene.FADE_DURATION;
                this.Transition.start();
            }
            if (!isTransitioning() && (elapsedTime > QUOTE_TWO_START) && ((elapsedTime < (QUOTE_TWO_START + FADE_DURATION))))
            {
                this.Transition = new FadeOutTransition(false);
                this.Transition.Duration = QuoteScene.FADE_DURATION;
                this.Transition.start();
            }

            // 29000 + 17000 − 1000 = 45000 ms, which leaves one fade length of the page.
            // hideRequested stops the request from repeating on later frames.
            if (elapsedTime > (QUOTE_TWO_START + PAGE_DURATION - FADE_DURATION) && hideRequested == false)
            {
                SceneManager.getInstance().requestHide(this);

                hideRequested = true;
            }
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            if (this.isSleeping() == false)
            {
                Vector2   topLeft;
                Rectangle area;

                // Text is laid out in a 1024 × 576 box placed by the camera, using Middle
                // alignment and the alpha of FadeColour.
                topLeft = camera.getTopLeftIfICentreThis(new Vector2(1024, 576));
                area   = new Rectangle((int)topLeft.X, (int)topLeft.Y, 1024, 576);

                DialogueScene.WrapAndDrawString(this.getSpriteBatch(), this.font, this.activeQuote, area, new Color(197, 131, 62, this.FadeColour.A), DialogueScene.TextAlignment.Middle, true, Vector2.Zero);
            }
        }

        public override void handleAudioOnShow()
        {
            // Skips starting the cue again while it is already playing.
            if (this.Music.IsPlaying == false)
            {
                XACTSoundManager.getInstance().PlayMusic(this.Music);
            }
        }

        public override void handleAudioOnHide()
        {
        }

        public override void doOnRequestHide()
        {
            FadeInTransition fadeTransition;

            fadeTransition = new FadeInTransition(false);
            fadeTransition.Duration = 2000;

            this.Transition = fadeTransition;

            this.Transition.start();
        }

        protected override void doBeforeHide()
        {
            // Chains directly into the charity quote scene as this one hides.
            SceneManager.getInstance().requestShow(new CharityQuoteScene(SceneManager.getInstance().Game));
        }

        protected override void doBeforeShow()
        {
            // Applies the music volume from Settings before the 2000 ms fade starts.
            XACTSoundManager.getInstance().SetMusicVolume(Settings.getInstance().State.MusicVolume);

            FadeOutTransition fadeTransition;

            fadeTransition = new FadeOutTransition(false);
            fadeTransition.Duration = 2000;

            this.Transition = fadeTransition;

            this.Transition.start();
        }

        /// <summary>
        /// Empty, so no input shortens the sequence.
        /// </summary>
        public override void handleInput(ControllerChange controllers)
        {
        }
    }
}
