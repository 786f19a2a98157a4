/*
 * Loops a sound effect on the player while their trouble level stays above zero. It replays the
 * effect each time no instance is playing and finishes once the level reaches zero. While a cue
 * plays, it is paused outside movement scenes, and its volume follows the trouble level scaled by
 * the effects volume setting.
 */
using CloverLibrary.Actors;
using CloverLibrary.Scenes;
using CommonLibrary.common;
using CommonLibrary.scenes;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace CloverLibrary.SoundEffectStrategies {
    public class TroubleSoundEffectStrategy : SoundEffectStrategy {
        
        public TroubleSoundEffectStrategy(float volume) : base(volume) {}
        
        public override void start() {
            Started = true;
            playEffect(EffectName);
        }
        
        public override void Dispose() {}
        
        /// <summary>
        /// Actor must be a CloverPlayer for the casts here and in updateInstance.
        /// </summary>
        protected override void updateStrategy(GameTime gameTime) {
            if(playingEffects.Count == 0) {
                
                
                CloverPlayer player = (CloverPlayer) Actor;
                
                if(player.TroubleLevel > 0) {
                    playEffect(EffectName);
                } else {
                    Finished = true;
                }
            }
        }
        
        protected override void updateInstance(Cue instance) {
            // The cue is paused whenever the top scene is not a MovementScene and resumed once one
            // is back on top.
            if(!(SceneManager.getInstance().getTopScene() is MovementScene)) {
                instance.Pause();
            } else if(instance.IsPaused) {
                instance.Resume();
            }
            CloverPlayer player = (CloverPlayer) Actor;
            // The trouble level as a share of MAX_TROUBLE_LEVEL, which is then multiplied by the
            // effects volume.
            float percent = player.TroubleLevel / CloverPlayer.MAX_TROUBLE_LEVEL;
            instance.SetVariable("Volume", percent * Settings.getInstance().State.EffectsVolume);
        }
    }
}
