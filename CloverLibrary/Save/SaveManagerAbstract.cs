/*
 * Writes and reads the game save and the settings as XML through XmlSerializer, and keeps one
 * in-memory copy of the game state. A save gathers the player, every map's state, the active map,
 * limbo and newspaper progress with createState, serializes them to memory and then overwrites the
 * file; a shared saving flag drops a save requested while another is running. Loading from disk
 * only stores the result, and readState later rebuilds actors, applies map states and moves the
 * player into the active map. File names and container handling come from the subclass created as
 * the single instance.
 */
using System.IO.IsolatedStorage;
using CloverLibrary.Save;
using CommonLibrary.common;
using CommonLibrary.terrain;
using CloverLibrary.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using CloverLibrary.Scenes;
using CloverLibrary.ActionHandlers;
using CloverLibrary.Actors;
using CloverLibrary.Behaviours;
using CommonLibrary.actionhandlers;
using CommonLibrary.actors;
using CloverLibrary.Terrain;

namespace CloverLibrary.Save
{
    public abstract class SaveManagerAbstract
    {
        public const string CONTAINER_NAME = "CloverACT";

        /// <summary>
        /// Created when the class is first used; every caller shares this one instance.
        /// </summary>
        private static SaveManagerAbstract instance = new SaveManager360();

        private bool saveRequested;
        private bool saving;
        private string filename;
        private SaveState lastLoadedData;
        private bool movementEnabledBeforeSave;
        private readonly MemoryStream memoryStream;
        private bool savedToRAM;

        protected abstract String getGameSaveFilename();
        protected abstract String getSettingsFilename();

        public static SaveManagerAbstract getInstance()
        {
            return instance;
        }

        /// <summary>
        /// XmlSerializer must be told every concrete subclass that can appear in a base-typed field
        /// of the saved state; a type missing from this list makes serializing or reading a state
        /// that holds it fail with InvalidOperationException. Save and load both build their
        /// serializers from this list, so it has to match between writing and reading a file.
        /// </summary>
        public static Type[] getSerializableTypes()
        {
            List<Type> types = new List<Type>();

            types.Add(typeof(AddRumbleEvent));
            types.Add(typeof(AutoSave));
            types.Add(typeof(ChangePlayerState));
            types.Add(typeof(ChangeActorWalkSpeed));
            types.Add(typeof(CombineInventoryItems));
            types.Add(typeof(DropItem));
            types.Add(typeof(EndMusicEnable));
            types.Add(typeof(IncrementPlayerTrouble));
            types.Add(typeof(IncreaseBagSize));
            types.Add(typeof(InventoryDisable));
            types.Add(typeof(InventoryEnable));
            types.Add(typeof(KnockItemsOut));
            types.Add(typeof(Limbofy));
            types.Add(typeof(LoadTransitionMove));
            types.Add(typeof(LoadTransitionMoveCamera));
            types.Add(typeof(MovementDisableUntilLand));
            types.Add(typeof(MovementDisable));
            types.Add(typeof(MovementEnable));
            types.Add(typeof(MovePlayerTo));
            types.Add(typeof(PanCameraTo));
            types.Add(typeof(PassIfCarrying));
            types.Add(typeof(PassIfCompleteEnding));
            types.Add(typeof(PassIfFullGame));
            types.Add(typeof(PassIfInLimbo));
            types.Add(typeof(PassIfIntersecting));
            types.Add(typeof(PassIfCollectableIntersecting));
            types.Add(typeof(PassIfNotifiedOf));
            types.Add(typeof(PassIfParrotSays));
            types.Add(typeof(PassIfPlayerIntersectsMiddleOf));
            types.Add(typeof(PassIfPromptsEnabled));
            types.Add(typeof(PassIfAllPapersCollected));
            types.Add(typeof(PassIfSomeNotAllPapersCollected));
            types.Add(typeof(PassIfWithinDistance));
            types.Add(typeof(PickupItem));
            types.Add(typeof(PlayerFocusEnable));
            types.Add(typeof(PlaySoundEffect));
            types.Add(typeof(PlaySoundCue));
            types.Add(typeof(PromptsDisable));
            types.Add(typeof(ResetTrouble));
            types.Add(typeof(SetActionHandlers));
            types.Add(typeof(SetActorAnimation));
            types.Add(typeof(SetActorBehaviour));
            types.Add(typeof(SetSceneryParallax));
            types.Add(typeof(ShowGallery));
            types.Add(typeof(ShowMarketplace));
            types.Add(typeof(ShowNewspaper));
            types.Add(typeof(ShowNewspaperCollection));
            types.Add(typeof(ShowQuoteScene));
            types.Add(typeof(ShowSceneTransition));
            types.Add(typeof(ShowScript));
            types.Add(typeof(SwapActors));
            types.Add(typeof(SwitchPlayerToToby));
            types.Add(typeof(TroubleConsequenceDisable));
            types.Add(typeof(TroubleConsequenceEnable));
            types.Add(typeof(Unlimbofy));
            types.Add(typeof(UnlockAsset));
            types.Add(typeof(Wait));

            types.Add(typeof(CloverBaddie));
            types.Add(typeof(CloverNonPlayerCharacter));
            types.Add(typeof(CloverPlayer));

            types.Add(typeof(ButterflyBehaviour));
            types.Add(typeof(ChainAngleChanger));
            types.Add(typeof(ConstantlyUsing));
            types.Add(typeof(DragonflyBehaviour));

            types.Add(typeof(CloverCollectable));
            types.Add(typeof(CloverTerrainFeature));
            types.Add(typeof(ParrotCollectable));
            types.Add(typeof(SunrayTerrainFeature));

            types.Add(typeof(BurningAreaEffectCreator));
            types.Add(typeof(CloudEffectCreator));
            types.Add(typeof(LargeFlameEffectCreator));
            types.Add(typeof(LeafEffectCreator));
            types.Add(typeof(MusicEffectCreator));
            types.Add(typeof(SleepEffectCreator));
            types.Add(typeof(SmallFlameEffectCreator));
            types.Add(typeof(SplashEffectCreator));
            types.Add(typeof(SwiftEffectCreator));

            types.Add(typeof(ConstantSplashEffectCreator));

            types.Add(typeof(CommonLibrary.actionhandlers.SetActorAlwaysUpdate));

            return types.ToArray();
        }

        /// <summary>
        /// Empty here; the game save methods call OpenContainer before touching files and
        /// CloseContainer afterwards, so a subclass can wrap file access.
        /// </summary>
        public virtual void OpenContainer()
        {
        }

        public virtual void CloseContainer()
        {
        }

        /// <summary>
        /// Saving starts enabled and with nothing loaded.
        /// </summary>
        public SaveManagerAbstract()
        {
            resetLastLoaded();
            SaveEnabled = true;
            saving = false;

            memoryStream = new MemoryStream();
        }

        /// <summary>
        /// Builds the state before checking the saving flag, then does nothing more if a save is
        /// already under way. Otherwise it records whether movement was enabled, disables movement
        /// and sets saveRequested; both stay that way until reportSave is called, even though
        /// saving is cleared before this method returns.
        /// </summary>
        public void saveGame()
        {
            SaveState state = createState();

            if (!saving)
            {
                saving = true;
                saveRequested = true;

                movementEnabledBeforeSave = CloverMovementInteractionScheme.isEnabled();
                CloverMovementInteractionScheme.disable();

                FileStream fileStream = null;

                // Any failure, including a failed serialization, is discarded. The state is
                // serialized in memory first, so a failed serialization leaves the previous save
                // as it was.
                try
                {
                    String fullname = getGameSaveFilename();
                    createDirectoryIfNeeded();

                    OpenContainer();

                    MemoryStream serialized = new MemoryStream();
                    XmlSerializer serializer = new XmlSerializer(typeof(SaveState), getSerializableTypes());
                    serializer.Serialize(serialized, state);
                    // FileMode.Create replaces any previous save.
                    fileStream = File.Open(fullname, FileMode.Create);
                    serialized.WriteTo(fileStream);
                }
                #pragma warning disable 168
                catch (Exception exception)
                #pragma warning restore 168
                {
                }
                finally
                {
                    // Runs whether or not the write succeeded, so saving is always cleared and the
                    // container closed.
                    if (fileStream != null)
                    {
                        fileStream.Close();
                    }
                    CloseContainer();
                    saving = false;
                }

                saving = false;
            }
        }

        /// <summary>
        /// Copies the art unlock progress into the settings state before writing, so both are
        /// stored in one file. Shares the saving flag with the game save but leaves movement alone.
        /// </summary>
        public void saveSettings()
        {
            CloverSettingsState state = (CloverSettingsState)Settings.getInstance().State;
            state.ArtUnlockProgress = ArtUnlockProgress.getInstance().State;

            if (!saving)
            {
                saving = true;
                saveRequested = true;

                FileStream fileStream = null;

                try
                {
                    String fullname = getSettingsFilename();
                    createDirectoryIfNeeded();

                    OpenContainer();

                    MemoryStream serialized = new MemoryStream();
                    XmlSerializer serializer = new XmlSerializer(typeof(CloverSettingsState), getSerializableTypes());
                    serializer.Serialize(serialized, state);
                    fileStream = File.Open(fullname, FileMode.Create);
                    serialized.WriteTo(fileStream);
                }
                #pragma warning disable 168
                catch (Exception exception)
                #pragma warning restore 168
                {
                }
                finally
                {
                    if (fileStream != null)
                    {
                        fileStream.Close();
                    }
                    CloseContainer();
                    saving = false;
                }

                saving = false;
            }
        }

        /// <summary>
        /// Runs at most once per manager: savedToRAM is set only after a successful serialization
        /// and nothing here resets it, so later calls return at once. No exception is caught, so a
        /// failed serialization reaches the caller with saving cleared and savedToRAM still false.
        /// </summary>
        public void saveGameToRAM()
        {
            if (!savedToRAM)
            {
                SaveState state = createState();

                if (!saving)
                {
                    saving = true;
                    saveRequested = true;

                    movementEnabledBeforeSave = CloverMovementInteractionScheme.isEnabled();
                    CloverMovementInteractionScheme.disable();

                    XmlSerializer serializer = new XmlSerializer(typeof(SaveState), getSerializableTypes());
                    try
                    {
                        serializer.Serialize(memoryStream, state);
                        savedToRAM = true;
                    }
                    finally
                    {
                        saving = false;
                    }
                }
            }
        }

        /// <summary>
        /// Rewinds the shared stream and reads back what saveGameToRAM wrote, then applies it with
        /// readState; if nothing was written the stream is empty and deserializing throws.
        /// lastLoadedData is not touched.
        /// </summary>
        public void loadGameFromRAM()
        {
            SaveState state = new SaveState();
            XmlSerializer serializer = new XmlSerializer(typeof(SaveState), getSerializableTypes());
            memoryStream.Seek(0, SeekOrigin.Begin);
            state = (SaveState)serializer.Deserialize(createSafeReader(memoryStream));

            readState(state);
        }

        /// <summary>
        /// Only reads the file into lastLoadedData; readLastLoadedState applies it later. A missing
        /// file leaves lastLoadedData unchanged.
        /// </summary>
        public void loadGameFromDisk()
        {
            SaveState toReturn = new SaveState();

            FileStream fileStream = null;
            String fullname = null;
            try
            {
                fullname = getGameSaveFilename();

                OpenContainer();

                if (File.Exists(fullname))
                {
                    fileStream = File.Open(fullname, FileMode.Open, FileAccess.Read);

                    try
                    {
                        // DTDs are rejected and XmlSerializer reports malformed XML as
                        // InvalidOperationException, so such a file counts as corrupt and is
                        // deleted below.
                        toReturn = deserializeSave(fileStream, fullname);

                        lastLoadedData = toReturn;
                        fileStream.Close();
                    }
                    catch (InvalidOperationException exception)
                    {
                        fileStream.Close();
                        File.Delete(fullname);

                        // The outer handler catches this and wraps it in a second
                        // ExistingSaveB0rkedException carrying the file name.
                        throw new ExistingSaveB0rkedException("Save was b0rked, then baleeted", exception);
                    }
                }
            }
            catch (Exception exception)
            {
                // Any other failure, such as an I/O error, is wrapped too but leaves the file in
                // place.
                throw new ExistingSaveB0rkedException("Couldn't load save [" + fullname + "]", exception);
            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Close();
                }
                CloseContainer();
            }
        }

        /// <summary>
        /// Applies the loaded settings and art unlock progress directly. Every failure is
        /// swallowed: a corrupt file is deleted and the settings in memory stay as they were, and a
        /// missing file changes nothing.
        /// </summary>
        public void loadSettingsFromDisk()
        {
            CloverSettingsState toReturn;

            FileStream fileStream = null;
            String fullname = null;
            try
            {
                fullname = getSettingsFilename();

                if (File.Exists(fullname))
                {
                    fileStream = File.Open(fullname, FileMode.Open, FileAccess.Read);

                    try
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(CloverSettingsState), getSerializableTypes());
                        toReturn = (CloverSettingsState)serializer.Deserialize(createSafeReader(fileStream));

                        Settings.getInstance().State = toReturn;
                        ArtUnlockProgress.getInstance().State = toReturn.ArtUnlockProgress;
                        fileStream.Close();
                    }
                    catch (InvalidOperationException exception)
                    {
                        fileStream.Close();
                        File.Delete(fullname);

                        throw new ExistingSaveB0rkedException("Settings were b0rked, then baleeted", exception);
                    }
                }
            }
            #pragma warning disable 168
            catch (Exception exception)
            #pragma warning restore 168
            {
            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Close();
                }
            }
        }

        /// <summary>
        /// Reports false on any exception as well as when the file is absent.
        /// </summary>
        public bool settingsFileExists()
        {
            String fullname = null;
            bool toReturn = false;
            try
            {
                createDirectoryIfNeeded();

                fullname = getSettingsFilename();
                OpenContainer();
                toReturn = File.Exists(fullname);
            }
            #pragma warning disable 168
            catch (Exception exception)
            #pragma warning restore 168
            {
            }
            finally
            {
                CloseContainer();
            }
            return toReturn;
        }

        /// <summary>
        /// Takes the object registered under the key player, which must be a CloverPlayer or the
        /// cast throws, plus the state of every map, the active map name, limbo and newspaper
        /// progress.
        /// </summary>
        public SaveState createState()
        {
            SaveState toReturn = new SaveState();

            toReturn.Player = (CloverPlayer)ObjectIndex.getInstance().getObject("player");

            List<MapState> mapStates = new List<MapState>();
            foreach(Map map in MapManager.getInstance().getMaps().Values)
            {
                mapStates.Add(map.MapState);
            }

            toReturn.ActiveMapName = MapManager.getInstance().ActiveMap.Name;
            toReturn.Limbo = MapManager.getInstance().Limbo;
            toReturn.MapStates = mapStates;
            toReturn.NewsPaperUnlockState = NewspaperUnlockProgress.getInstance().State;

            return toReturn;
        }

        /// <summary>
        /// Initializes the state's actors first, which needs its Characters, EffectCreators,
        /// Features and Items lists all non-null. For Andala, Dream and Oubliette a state with an
        /// empty character list is not applied, so the map keeps its current state; any other state
        /// replaces the map's.
        /// </summary>
        public void applyMapState(MapState mapState)
        {
            initializeActors(mapState);

            if (mapState.Name == "Andala" && mapState.Characters != null && mapState.Characters.Count == 0)
            {

            }
            else if (mapState.Name == "Dream" && mapState.Characters != null && mapState.Characters.Count == 0)
            {

            }
            else if (mapState.Name == "Oubliette" && mapState.Characters != null && mapState.Characters.Count == 0)
            {

            }
            else
            {
                MapManager.getInstance().getMap(mapState.Name).MapState = mapState;
            }
        }

        public void readLastLoadedState()
        {
            readState(lastLoadedData);
        }

        /// <summary>
        /// Throws NullReferenceException if nothing has been loaded since construction or since
        /// Filename was last set.
        /// </summary>
        public String readActiveMapFromLastLoaded()
        {
            return lastLoadedData.ActiveMapName;
        }

        /// <summary>
        /// Returns false while saving, when saving is disabled, or on any exception.
        /// </summary>
        public bool saveExists()
        {
            bool toReturn = false;
            try
            {
                if (SaveEnabled && !isSaving())
                {
                    String fullname = getGameSaveFilename();

                    OpenContainer();

                    toReturn = File.Exists(fullname);
                    CloseContainer();
                }
            }
            #pragma warning disable 168
            catch (Exception exception)
            #pragma warning restore 168
            {
            }
            return toReturn;
        }

        public bool isSaving()
        {
            return saving;
        }

        /// <summary>
        /// Stays true after a save finishes until reportSave clears it, so the caller can poll it
        /// and then call reportSave.
        /// </summary>
        public bool wasSaveRequested()
        {
            return saveRequested;
        }

        /// <summary>
        /// Puts movement back to what it was before the last game save started; if it was already
        /// disabled then, it stays disabled.
        /// </summary>
        public void reportSave()
        {
            saveRequested = false;

            if (movementEnabledBeforeSave)
                CloverMovementInteractionScheme.enable();
            else
                CloverMovementInteractionScheme.disable();
        }

        /// <summary>
        /// Requires Game to be set, since every actor is initialized with it and loads from its
        /// content manager. Limbo actors, map states, bag items, newspaper progress and the player
        /// are all prepared before movePlayerToMap runs last. Map states whose name MapManager does
        /// not know are skipped, as are empty bag slots.
        /// </summary>
        protected void readState(SaveState state)
        {
            foreach (Actor actor in state.Limbo)
            {
                actor.initialize(Game);
                actor.loadContent(Game.Content);
            }
            MapManager.getInstance().Limbo = state.Limbo;

            foreach(MapState mapState in state.MapStates)
            {
                if (MapManager.getInstance().getMaps().ContainsKey(mapState.Name))
                {
                    applyMapState(mapState);
                }
            }

            foreach (Actor item in state.Player.BagState.Items)
            {
                if (item != null)
                {
                    item.initialize(Game);
                    item.loadContent(Game.Content);
                }
            }
            NewspaperUnlockProgress.getInstance().State = state.NewsPaperUnlockState;

            state.Player.initialize(Game);
            state.Player.loadContent(Game.Content);
            ((CloverMapManager)MapManager.getInstance()).setAllAnimationFrameCounts();

            MapManager.getInstance().movePlayerToMap(state.ActiveMapName, state.Player);
        }

        private void createDirectoryIfNeeded()
        {
        }

        private SaveState deserializeSave(FileStream stream, String fullname)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(SaveState), getSerializableTypes());

            SaveState toReturn = (SaveState)serializer.Deserialize(createSafeReader(stream));
            DateTime timeStamp = File.GetLastWriteTime(fullname);
            return toReturn;
        }

        /// <summary>
        /// Prohibiting DTD processing makes the reader throw on any document that has a DTD, and a
        /// null resolver stops it from fetching external resources.
        /// </summary>
        private static XmlReader createSafeReader(Stream stream)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;
            return XmlReader.Create(stream, settings);
        }

        private void initializeActors(MapState mapState)
        {
            foreach (Actor actor in mapState.Characters)
            {
                actor.initialize(Game);
            }

            foreach (Actor effectCreator in mapState.EffectCreators)
            {
                effectCreator.initialize(Game);
            }

            foreach (TerrainFeature feature in mapState.Features)
            {
                feature.initialize(Game);
            }

            foreach (Collectable collectable in mapState.Items)
            {
                collectable.initialize(Game);
            }
        }

        private void resetLastLoaded()
        {
            lastLoadedData = null;
        }

        public Game Game
        {
            get;
            set;
        }

        /// <summary>
        /// Setting a file name discards the last loaded state, so a fresh loadGameFromDisk is
        /// needed before readLastLoadedState.
        /// </summary>
        public String Filename
        {
            get
            {
                return filename;
            }
            set
            {
                filename = value;
                resetLastLoaded();
            }
        }

        /// <summary>
        /// Of the members here, only saveExists checks this flag.
        /// </summary>
        public bool SaveEnabled
        {
            get;
            set;
        }
    }
}
