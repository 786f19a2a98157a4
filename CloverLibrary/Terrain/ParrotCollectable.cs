using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using CloverLibrary.Actors;
using CloverLibrary.Dialogue;
using CloverLibrary.Scenes;
using CommonLibrary.common;
using CommonLibrary.terrain;

namespace CloverLibrary.Terrain
{
    /// <summary>
    /// A collectable that, while carried in the player's bag, captures the most recent dialogue cue
    /// fired and replays it when dropped, drawing the translated line as tilted, shadowed caption
    /// text that fades out after the cue ends.
    /// </summary>
    public class ParrotCollectable : CloverCollectable
    {
        /// <summary>
        /// The current cue.
        /// </summary>
        private Cue currentCue;

        /// <summary>
        /// Is the current cue playing?
        /// </summary>
        private bool currentCueIsPlaying;

        /// <summary>
        /// Was this collectable being held during the last frame?
        /// </summary>
        private bool heldLastTick;

        /// <summary>
        /// The name of the current cue, if the parrot is playing it.
        /// </summary>
        [ContentSerializer(Optional = true)]
        public string CurrentCueName { get; set; }

        /// <summary>
        /// The NPCSpeechLine that is our representation to the parrot's script
        /// system.
        /// </summary>
        private NPCSpeechLine line;
        
        /// <summary>
        /// A list of the speech lines our parrot will play.
        /// (Just contains the one line from the sound given to it.)
        /// </summary>
        private List<SpeechLine> lines;

        /// <summary>
        /// A script for use with the lines we will show to convince the parrot
        /// interface to show text properly. This script gets "played" by 
        /// nobody, but only serves as a place to hold the one line we want
        /// shown.
        /// </summary>
        private Script script;

        /// <summary>
        /// The color of the speech text. Normally white.
        /// </summary>
        private Color speechColour = Color.White;

        /// <summary>
        /// The color of the dark text behind the speech text, so it stands
        /// out against light backgrounds. Normally black.
        /// </summary>
        private Color shadowColour = Color.Black;

        /// <summary>
        /// The millisecond, on the game clock, at which we had picked up the
        /// parrot. This is used in the last line capability, determining
        /// what was actually the most recent speech cue while we had the 
        /// parrot.
        /// </summary>
        private double timePickedUp;

        /// <summary>
        /// The millisecond, on the game clock, at which we had last been
        /// held by the player's bag. Used to capture the boundaries for the
        /// "most recent speech cue we had held"
        /// </summary>
        private double timeMostRecentlyHeld;

        /// <summary>
        /// The cue we had been playing before the indoors cue was triggered.
        /// The indoors cue triggers once per map, when it is played and before
        /// the last line capability is finished.
        /// </summary>
        private string cueNameBeforeIndoorsLine;

        /// <summary>
        /// The font we use to display text the parrot is speaking.
        /// </summary>
        private SpriteFont font;

        /// <summary>
        /// The list of lines we show the player as the parrot speaks, wrapped
        /// to the 420 x 360 wrapping bounds.
        /// </summary>
        private List<string> wrappedText;

        /// <summary>
        /// The bounds, 420 x 360, we set wordwrapping to run at.
        /// </summary>
        private Rectangle wrappedBounds = new Rectangle(0, 0, 420, 360);

        /// <summary>
        /// The timer we use to make the text fade out once the cue has
        /// stopped playing.
        /// </summary>
        private Timer fadeOutTimer;

        /// <summary>
        /// Constructor. Takes no arguments. 
        /// </summary>
        public ParrotCollectable()
            : base()
        {
            // Set up the cue name, which is expected from the content compiler
            this.CurrentCueName = "dialogue.Parrot Effect.arrangement";
            // The single speech line is shared with the script and the text handling, so changing
            // its LineID later is what switches the shown text.
            this.line = new SilentNPCSpeechLine(this.CurrentCueName);
            this.lines = new List<SpeechLine>() { this.line };
            // The script is never played; it only holds the one line so the parrot's actor name
            // and identifier can be attached to it on drop.
            this.script = new Script() { Lines = this.lines };
            this.wrappedText = new List<string>();
            // Fade length of 500 ms; the alpha in Update is scaled by the inverse of this timer's
            // progress.
            this.fadeOutTimer = new Timer(500, this.Game);
            // By default the fade just stops itself on finish; onBeenDropped swaps this handler
            // temporarily for the indoors case.
            this.fadeOutTimer.OnFinish = new EventHandler(this.DoAfterAnyLine);
        }

        /// <summary>
        /// Standard initializer.
        /// </summary>
        /// <param name="game">The game this parrot is present in.</param>
        public override void initialize(Microsoft.Xna.Framework.Game game)
        {
            base.initialize(game);
            // The font must be loaded before handleTextUpdate, because wrapping measures text with
            // it.
            this.font = game.Content.Load<SpriteFont>("Booter - Zero Zero (Small)");
            // Fixed line spacing of 28 sets the vertical step between wrapped caption lines.
            this.font.LineSpacing = 28;
            this.handleTextUpdate();
        }

        /// <summary>
        /// Standard update.
        /// </summary>
        /// <param name="gameTime">The game time to work off.</param>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            // containsItem returns -1 when the parrot is not in the bag, so any other value means
            // it is being carried.
            if (((CloverPlayer)CommonLibrary.terrain.MapManager.getInstance()
                .ActiveMap.Player).Bag.containsItem(this) != -1)
            {
                // updateLastLine must run before heldLastTick is set, since it reads the previous
                // frame's value to detect the moment of pickup.
                this.updateLastLine(gameTime);
                this.heldLastTick = true;
            }
            else
            {
                this.heldLastTick = false;
            }

            this.fadeOutTimer.Update(gameTime);
            // Nothing to track until a cue has been played by a drop.
            if(this.currentCue != null)
            {
                // The playing state is sampled once here, and the comparison with the previous
                // frame's flag detects start and stop edges.
                bool cuePlaying = this.currentCue.IsPlaying;

                // By default, handle the colour setting.
                if(this.currentCueIsPlaying && !cuePlaying)
                {
                    // Falling edge: the cue just stopped, so begin fading the caption out.
                    this.fadeOutTimer.Start();
                    
                }
                else if(!this.currentCueIsPlaying && cuePlaying == true)
                {
                    // Rising edge: a new cue started, so restore full opacity and cancel any fade
                    // still in progress.
                    this.speechColour = Color.White;
                    this.shadowColour = Color.Black;
                    this.fadeOutTimer.Reset();
                }
                else if(this.fadeOutTimer.IsRunning())
                {
                    // Alpha falls from 255 towards 0 as the timer runs; for example, halfway
                    // through the 500 ms fade gives about 127.
                    this.speechColour.A = (byte)(255.0f * this.fadeOutTimer.PercentCompleteInverse());
                    this.shadowColour.A = (byte)(255.0f * this.fadeOutTimer.PercentCompleteInverse());
                }

                // Stored after the edge checks so the next frame compares against this frame's
                // state.
                this.currentCueIsPlaying = cuePlaying;
            }
        }

        /// <summary>
        /// Standard draw.
        /// </summary>
        /// <param name="gameTime">The game time to work off.</param>
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
            // Text stays on screen during playback and through the fade that follows.
            if (this.currentCueIsPlaying || this.fadeOutTimer.IsRunning())
            {

                // The caption is only drawn while the parrot is out of the bag, since a carried
                // parrot is drawn in the item slot.
                if (((CloverPlayer)CommonLibrary.terrain.MapManager.getInstance()
                    .ActiveMap.Player).Bag.containsItem(this) == -1)
                {
                    // Shadow pass, offset one pixel right and down from the main text so it shows
                    // behind it; both passes share the same tilt of about -6.89 degrees.
                    DialogueScene.DrawWrappedLines(
                    this.wrappedText,
                    this.font,
                    new Rectangle((int)this.Position.X + 71, (int)this.Position.Y + 1, 640, 480),
                    DialogueScene.TextAlignment.Left,                  
                    new Rectangle(0, 0, 640, 480),
                    this.spriteBatch,
                    Vector2.Zero,
                    this.shadowColour,
                    MathHelper.ToRadians(-6.89f));

                    // Drawn second so the speech text sits on top of its shadow.
                    DialogueScene.DrawWrappedLines(
                    this.wrappedText,
                    this.font,
                    new Rectangle((int)this.Position.X + 70, (int)this.Position.Y, 640, 480),
                    DialogueScene.TextAlignment.Left,                    
                    new Rectangle(0, 0, 640, 480),
                    this.spriteBatch,
                    Vector2.Zero,
                    this.speechColour,
                    MathHelper.ToRadians(-6.89f));
                }
                    
            }

        }

        /// <summary>
        /// Overrides the standard method, and does nothing.
        /// </summary>
        public override void playDropSound()
        {
        }

        /// <summary>
        /// Standard handler for being automatically dropped.
        /// </summary>
        /// <param name="player">The actor notifying this parrot of the drop.</param>
        public override void onBeenDropped(CommonLibrary.actors.Actor player)
        {
            // With no cue name there is nothing to say, so only the base drop runs.
            if (!String.IsNullOrEmpty(this.CurrentCueName))
            {
                // A new cue starts only if none exists, a different line is wanted, or the old one
                // has stopped, so dropping repeatedly does not stack the same cue.
                if (this.currentCue == null ||
                        (this.currentCue.Name != this.CurrentCueName) ||
                        this.currentCue.IsStopped)
                {
                    // Fills in the speaker for the holder script before any playback.
                    this.script.ActorIdentifer = this.Identifier;
                    this.script.ActorName = TranslationManager.CurrentTranslation()
                        .Translations["ui.item.Parrot"];

                    // If this cue is an indoorsy one, handle the change
                    // over to the indoors cue so we can do the final line
                    // capability we need.
                    if (MapManager.getInstance().ActiveMap.Name != "Andala" &&
                        MapManager.getInstance().ActiveMap.Name != "Ruins" &&
                        MapManager.getInstance().ActiveMap.Name != "Town" &&
                        MapManager.getInstance().ActiveMap.Name != "Village"
                        && CurrentCueName != "dialogue.Parrot Effect.indoors")
                    {
                        // On any map outside the four named outdoor ones, the indoors cue plays
                        // first; the captured line is kept so DoAfterIndoorsLine can restore it
                        // once the fade finishes.
                        this.cueNameBeforeIndoorsLine = this.CurrentCueName;
                        // The fade-out finish now restores the remembered cue instead of simply
                        // stopping.
                        this.fadeOutTimer.OnFinish = new EventHandler(this.DoAfterIndoorsLine);
                        this.CurrentCueName = "dialogue.Parrot Effect.indoors";
                        // The caption text is refreshed before the cue starts, so the indoors line
                        // is what gets shown.
                        this.handleTextUpdate();
                    }

                    // The returned cue is kept so Update can watch IsPlaying for the fade edges.
                    this.currentCue = CommonLibrary.common.XACTSoundManager.getInstance().PlayCue(
                        this.CurrentCueName,
                        100.0f);
                }
            }

            // The base drop runs last, after the cue and text are set up.
            base.onBeenDropped(player);
        }

        /// <summary>
        /// Returns the bounds within which the parallax effect needs to be applied so things
        /// don't seem to warp into the item slot, getting really big.
        /// </summary>
        public override Rectangle getParallaxBounds()
        {
            Rectangle bounds = base.getParallaxBounds();
            // Widened to 420, the same width as the wrapping bounds.
            bounds.Width = 420;
            return bounds;
        }

        /// <summary>
        /// Returns the intersection bounds for the parrot, so it is not really
        /// weird to bump into it.
        /// </summary>
        public override Rectangle getIntersectionBounds()
        {
            // Collision uses the unparallaxed bounds, so bumping matches where the parrot sits
            // rather than its shifted drawing.
            return this.getUnParallaxedBounds();
        }

        /// <summary>
        /// Handles the call back from the indoors line.
        /// </summary>
        /// <param name="sender">Container sender.</param>
        /// <param name="args">Unused.</param>
        public void DoAfterIndoorsLine(Object sender, EventArgs args)
        {
            // Restores the line captured before the indoors cue, so the next drop repeats that
            // instead of the indoors line again.
            this.CurrentCueName = this.cueNameBeforeIndoorsLine;
            this.handleTextUpdate();
            // The default finish handler is put back so later fades only stop the timer.
            this.fadeOutTimer.OnFinish = new EventHandler(this.DoAfterAnyLine);
            this.fadeOutTimer.Stop();
        }

        /// <summary>
        /// Handles the fadeOut callback.
        /// </summary>
        /// <param name="sender">Container sender.</param>
        /// <param name="args">More container nonsense.</param>
        public void DoAfterAnyLine(Object sender, EventArgs args)
        {
            this.fadeOutTimer.Stop();
        }

        /// <summary>
        /// Update the line shown in parrot format over this one.
        /// </summary>
        /// <param name="gameTime">The game time to work with.</param>
        protected void updateLastLine(GameTime gameTime)
        {
            // heldLastTick was false in the previous frame, so this is the first held frame and it
            // starts a new capture window.
            if (!this.heldLastTick)
            {
                this.timePickedUp = gameTime.TotalGameTime.TotalMilliseconds;
            }

            this.timeMostRecentlyHeld = gameTime.TotalGameTime.TotalMilliseconds;
            // Only a cue fired inside the current unbroken holding period is adopted; for example,
            // picked up at 10000 ms and held to 15000 ms, a cue at 12000 ms is taken and one at
            // 9000 ms is ignored.
            if (DialogueScene.lastCueFired >= this.timePickedUp
                    && DialogueScene.lastCueFired <= this.timeMostRecentlyHeld)
            {
                this.CurrentCueName = DialogueScene.lastCueName;
                this.handleTextUpdate();
            }
        }

        /// <summary>
        /// Updates the text based on the current line. Goes to some effort
        /// to get the line out of translations as per usual, and then 
        /// calls the wordWrap method.
        /// </summary>
        protected void handleTextUpdate()
        {
            // The translation key and the cue name are the same string, so every cue the parrot
            // can hold needs a matching entry in the translations table.
            this.line.LineID = this.CurrentCueName;
            string nextLine = TranslationManager.CurrentTranslation()
                .Translations[this.line.LineID];
            // Lines are rewrapped to a 420 x 360 box and the resulting bounds are written into
            // wrappedBounds.
            this.wrappedText = DialogueScene.WrapLines(
                            this.font,
                            new Rectangle(0, 0, 420, 360),
                            nextLine,
                            out this.wrappedBounds);
        }
    }
}
