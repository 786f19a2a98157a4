/*
 * Some tests run scenes inside a game through GameRun.run, driven by pad input lines. Others build
 * a Timer, Camera or TranslationManager on a bare Game and step them by hand. tick makes each
 * step's GameTime and is also used by HandlerTests.
 */
using System;
using CloverLibrary.Common;
using CommonLibrary.common;
using CommonLibrary.scenes;
using Microsoft.Xna.Framework;
using Xunit;

namespace Clover.Tests
{
	/// <summary>Scenes, timers, the camera and translations, as the game uses them.</summary>
	public class SceneTests
	{
		internal static GameTime tick(double milliseconds)
		{
			TimeSpan elapsed = TimeSpan.FromMilliseconds(milliseconds);
			// The total times are zero and the elapsed ones equal the step, so each call advances
			// by exactly the given milliseconds.
			return new GameTime(TimeSpan.Zero, elapsed, TimeSpan.Zero, elapsed);
		}

		[Fact]
		public void aConfirmationRunsTheHandlerOfItsAnswerAndIsGone()
		{
			int affirmed = 0, negated = 0;
			CloverConfirmationScene first = null, second = null;
			// pad A answers the first prompt with OK, and pad Back answers the second with Cancel,
			// giving one of each.
			string screen = GameRun.run("wait 300\npad A\nwait 300\npad Back\nwait 300\n", null, (game, frame) =>
			{
				SceneManager scenes = SceneManager.getInstance();
				if (frame == 1)
				{
					// The pad scheme is made preferred and loaded so that the pad lines in the
					// script reach the scenes.
					ControlScheme.setPreferredScheme(new CloverPadControlScheme(game));
					ControlScheme.getPreferredScheme().LoadContent();
					scenes.requestShow(first = new CloverConfirmationScene(game, "Sure?", (s, e) => affirmed++, (s, e) => negated++));
				}
				else if (second == null && scenes.getTopScene() != first)
					scenes.requestShow(second = new CloverConfirmationScene(game, "Really?", (s, e) => affirmed++, (s, e) => negated++));
			});

			Assert.Equal((1, 1), (affirmed, negated));
			Assert.False(first.Visible || second.Visible);
			Assert.Contains("Sure?\nOK\nCancel", screen);
		}

		[Fact]
		public void aTimerFiresItsFinishHandlerOnceUntilRestarted()
		{
			int updates = 0, finishes = 0;
			CommonLibrary.common.Timer timer = new CommonLibrary.common.Timer(100, (s, e) => updates++, (s, e) => finishes++, new Game());
			// The update before Start does not count toward the 100 ms.
			timer.Update(tick(50));
			timer.Start();
			// The update handler runs on four ticks (30, 60, 90, 120 ms) and the finish fires at
			// 120. The remaining six ticks do nothing.
			for (int i = 0; i < 10; i++)
				timer.Update(tick(30));

			Assert.Equal((1, 4), (finishes, updates));
			Assert.True(timer.Finished());
			Assert.False(timer.IsRunning());

			timer.Reset();
			timer.Start();
			timer.Update(tick(60));
			// 60 of 100 ms is 0.6, compared to three decimal places.
			Assert.Equal(0.6f, timer.PercentComplete(), 3);
			timer.Update(tick(60));
			// The next 60 ms reaches 120, past 100, so the restarted timer finishes a second time.
			Assert.Equal(2, finishes);
		}

		[Fact]
		public void theCameraKeepsItsFocusInsideTheSubjectArea()
		{
			Camera camera = new Camera(new Game(), 1280, 720, 1280, 720);
			camera.setSubjectArea(new Rectangle(-500, 0, 3000, 1000));
			camera.setFocusPoint(new Vector2(-2000, 5000));
			// Half the view is 640 by 360, so the focus is clamped to x -500+640 = 140 and y
			// 1000-360 = 640.
			Assert.Equal(new Vector2(140, 640), camera.getFocusPoint());

			camera.setFocusPoint(new Vector2(1000, 500));
			Assert.Equal(new Vector2(1000, 500), camera.getFocusPoint());
			// The viewable area starts at the focus minus half the view: 1000-640 = 360 and
			// 500-360 = 140.
			Assert.Equal(new Rectangle(360, 140, 1280, 720), camera.getViewableArea());

			// An area narrower than the view keeps the view centred on it.
			camera.setSubjectArea(new Rectangle(0, 0, 1000, 2000));
			// x centres at 500 in the 1000-wide area. y keeps 500 because it lies within 360 and
			// 1640.
			Assert.Equal(new Vector2(500, 500), camera.getFocusPoint());
		}

		[Fact]
		public void theTranslationManagerGivesTheLanguageLoadedFromContent()
		{
			Game game = new Game();
			game.Content.RootDirectory = "Content";
			TranslationManager translations = new TranslationManager(game);

			Translation french = translations.getTranslation("French");

			Assert.Equal("French", french.Language);
			Assert.Equal("Annuler", french.Translations["ui.label.cancel"]);
			Assert.NotNull(french.Font);
			// A second request returns the same loaded instance instead of loading it again.
			Assert.Same(french, translations.getTranslation("French"));
		}
	}
}
