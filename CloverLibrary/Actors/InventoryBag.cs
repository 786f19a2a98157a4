/*
 * Puts an InventoryBagState on screen and shows a prompt the first time an item is collected. Most
 * inventory calls pass straight to the state, and the overloads without a slot index use the
 * state's SelectedIndex. Initialize must run before Draw, drawCollapsed, getItemPositionCentre or
 * pickUp, because it fetches the sprite batch and camera, loads the font and squiggle texture, and
 * creates the prompt. Each frame, Update advances the held items and the prompt. Draw renders them
 * only while the top scene is a MovementScene and the player's behaviour is not Inert. Slots sit
 * in a row centred on the camera focus, with a gap one squiggle wide between them.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using CloverLibrary.Scenes;
using CommonLibrary.behaviours;
using CommonLibrary.common;
using CommonLibrary.scenes;
using CommonLibrary.terrain;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace CloverLibrary.Actors
{
    public class InventoryBag {
        private InventoryBagState bagState;
        private Camera camera;
        private bool expanded;
        private FirstTimeCollectedPrompt prompt;
        private SpriteBatch spriteBatch;
        private SpriteFont font;
        private Texture2D squiggle;

        private List<Collectable> tempItemList = new List<Collectable>();
        
        public InventoryBag() {
            // The dummy-argument constructor pre-fills two null slots so slot indexing works at
            // once; the parameterless one would leave the list empty.
            bagState = new InventoryBagState(null);
            expanded = false;
        }

        public void Initialize(Game game) {
            ContentManager contentManager = (ContentManager) game.Services.GetService(typeof(ContentManager));
            font = contentManager.Load<SpriteFont>("score");
            spriteBatch = (SpriteBatch) game.Services.GetService(typeof(SpriteBatch));
            camera = (Camera) game.Services.GetService(typeof(Camera));
            prompt = new FirstTimeCollectedPrompt(game);
            prompt.Initialize();

            squiggle = game.Content.Load<Texture2D>("graphics/Small Inventory Squiggle 1");
        }

        public void Update(GameTime gameTime) {
            // update all held items
            tempItemList.Clear(); 

            // The items are copied first so that an item's Update which changes BagState.Items
            // does not shift this loop. The same list object is cleared and refilled each frame.
            for (int i = 0; i < BagState.Items.Count; i++) {
                tempItemList.Add(BagState.Items[i]);
            }

            for (int i = 0; i < tempItemList.Count; i++) {
                Collectable item = tempItemList[i];
                if (item != null) {
                    item.Update(gameTime);
                }
            }

            if (prompt != null) {
                prompt.Update(gameTime);
            }
        }

        public void Draw(GameTime gameTime) {
            if (SceneManager.getInstance().getTopScene() is MovementScene && !(MapManager.getInstance().ActiveMap.Player.Behaviour is Inert)) {
                drawCollapsed(gameTime);
                if (prompt != null) {
                    prompt.Draw(gameTime);
                }
            }
        }

        public void drawCollapsed(GameTime gameTime) {
            // The row is MaxSize squiggles plus MaxSize-1 gaps, each the width of a squiggle. With
            // width 40 and MaxSize 2 that is 80 + 40 = 120, so the first slot starts at focus.X -
            // 60 and the second at focus.X + 20.
            float totalWidth = (squiggle.Width * BagState.MaxSize) + (squiggle.Width * (BagState.MaxSize - 1));

            float xStart = camera.getFocusPoint().X - totalWidth / 2;

            for (int i = 0; i < BagState.Items.Count; i++) {
                Collectable item = BagState.Items[i];

                // The squiggle sits at focus.Y - 288 (-360 + 12 + 60), and each item is drawn 20
                // pixels right of and below its squiggle's corner. The loop runs over Items.Count,
                // not MaxSize.
                spriteBatch.Draw(squiggle, new Vector2(xStart, camera.getFocusPoint().Y - 360 + 12 + 60), Color.White);
                
                if (item != null) {
                    item.Position = new Vector2(xStart + 20, camera.getFocusPoint().Y - 360 + 12 + 60 + 20);
                    item.Draw(gameTime);
                }

                xStart += squiggle.Width * 2;
            }
        }

        public Vector2 getItemPositionCentre(int index) {
            float totalWidth = (squiggle.Width * BagState.MaxSize) + (squiggle.Width * (BagState.MaxSize - 1));

            float xStart = camera.getFocusPoint().X - totalWidth / 2;
            // This repeats drawCollapsed's layout for one slot. With width 40 and MaxSize 2, index
            // 1 gives xStart = focus.X + 20, so the returned x is focus.X + 40. The y is the row
            // where items are drawn.
            xStart += (squiggle.Width * 2) * index;

            return new Vector2(xStart + squiggle.Width / 2f, camera.getFocusPoint().Y - 360 + 12 + 60 + 20);
        }

        public void requestFirstTimePrompt(Collectable item) {
            // This only names the prompt after the item and raises FirstTimePromptRequested;
            // prompt must already exist from Initialize.
            prompt.Handle = item.getName();
            FirstTimePromptRequested = true;
        }

        public int containsItem(Collectable item) {
            return BagState.containsItem(item);
        }

        public bool isSlotOccupied(int slotIndex) {
            return (BagState.isSlotOccupied(slotIndex));
        }

        public bool isSlotOccupied() {
            return (BagState.isSlotOccupied(BagState.SelectedIndex));
        }

        public void pickUp(int slotIndex, Collectable item) {
            // The first-time check has to come before BagState.pickUp, because pickUp records the
            // identifier in CollectedItems, and after that the check returns false.
            if (BagState.isFirstTimeCollected(item)) {
                requestFirstTimePrompt(item);
            }

            BagState.pickUp(slotIndex, item);
        }

        public void pickUp(Collectable item) {
            if (BagState.isFirstTimeCollected(item)) {
                requestFirstTimePrompt(item);
            }

            BagState.pickUp(BagState.SelectedIndex, item);
        }

        public Collectable drop(int slotIndex) {
            return BagState.drop(slotIndex);
        }

        public Collectable drop() {
            return BagState.drop(BagState.SelectedIndex);
        }

        public Collectable drop(Collectable item)
        {
            return BagState.drop(item);
        }

        public void increaseSize(int newSize) {
            BagState.increaseSize(newSize);
        }

        public Collectable getItem(int slotIndex) {
            return BagState.getItem(slotIndex);
        }

        public Collectable getItem() {
            return BagState.getItem(BagState.SelectedIndex);
        }

        public List<Collectable> getItems() {
            // This returns the state's live list, so changes made through it alter the bag.
            return BagState.Items;
        }

        public void selectNext() {
            BagState.selectNext();
        }

        public void selectPrevious() {
            BagState.selectPrevious();
        }

        public bool Expanded {
            get { return expanded; }
            set { expanded = value; }
        }

        /// <summary>
        /// Optional lets compiled content leave this value out, and XmlIgnore keeps it out of
        /// XmlSerializer output.
        /// </summary>
        [ContentSerializer(Optional = true)]
        [XmlIgnore]
        public bool FirstTimePromptRequested { get; set; }

        public InventoryBagState BagState {
            get { return bagState; }
            set {
                bagState = value; 
            }
        }

        public int getMaxSize() {
            return BagState.MaxSize;
        }
    }
}
