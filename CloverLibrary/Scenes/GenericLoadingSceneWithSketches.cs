/*
 * A GenericLoadingScene that also runs a FadingSketchManager component, the same component the
 * title screen adds, alongside the loading animation.
 */
using System;
using Microsoft.Xna.Framework;
using CommonLibrary.scenes;

namespace CloverLibrary.Scenes
{
    public class GenericLoadingSceneWithSketches : GenericLoadingScene
    {
        public GenericLoadingSceneWithSketches(Game game, ObservableTasks theTask, EventHandler theOnBeforeHideHandler)
            : base(game, theTask, theOnBeforeHideHandler)
        {
            this.addComponent(new FadingSketchManager(game));
        }
    }
}
