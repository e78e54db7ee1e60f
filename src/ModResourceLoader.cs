/*
 * Loads building-piece prefabs from an asset bundle embedded in the assembly, records their
 * materials for a later shader swap, and registers them with the game. loadAssets fills
 * buildPrefabs first. AddPrefabsToZnetScene then appends prefabs to the ZNetScene prefab list,
 * adds plantPrefabs to the Cultivator's piece table, and gives every hammer variant the base
 * Hammer's piece table before adding the build pieces to it. FixAllFx passes each prefab list
 * through an FxReplacment, while setIronHook and setupPickableDrops change existing game prefabs:
 * cooking-station conversions and meat-pile drops. The public lists are the state these steps
 * share, so loading has to come before registration or effect fixing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using HarmonyLib;
using UnityEngine;

namespace BelviNex
{
    public class ModResourceLoader
    {
        /// <summary>
        /// Each list is filled by its matching load method and read by the registration and effect
        /// steps; loadAssets itself fills only buildPrefabs.
        /// </summary>
        public List<GameObject> buildPrefabs = new();
        public List<GameObject> plantPrefabs = new();
        public List<GameObject> itemPrefabs = new();
        public List<GameObject> monsterPrefabs = new();
        public List<GameObject> vegetationPrefabs = new();
        public List<GameObject> clutterPrefabs = new();
        public List<GameObject> locationPrefabs = new();
        public List<GameObject> roomPrefabs = new();
        public List<GameObject> vfxPrefabs = new();
        public AssetBundle assetBundle;
        /// <summary>
        /// Set by FixAllFx; the fix methods read this field, so it stays null until FixAllFx has
        /// run.
        /// </summary>
        public FxReplacment fxReplacment = null;

        public List<Recipe> recipes = new();
        public List<StatusEffect> statusEffects = new();

        public StatusEffect newBarleyStatus = null;

        public ShaderReplacment shaderReplacment = new ShaderReplacment();

        public Sprite newLogo = null;

        public void loadAssets()
        {
            // The embedded resource is matched by name suffix with Single, so this throws if no
            // resource name, or more than one, ends in brivovelrome.
            assetBundle = GetAssetBundleFromResources("brivovelrome");
            var pathPrefix = "Assets/Custom/Comission/Rome/";

            loadPieces(pathPrefix);
        }

        public void AddPrefabsToZnetScene(ZNetScene zNetScene)
        {
            // Vegetation prefabs are appended as a whole, without the per-name check used for the
            // three lists below.
            zNetScene.m_prefabs.AddRange(vegetationPrefabs);

            foreach (var gm in itemPrefabs)
            {
                // A prefab whose name is already registered is logged and left out, so the scene
                // keeps its existing prefab under that name; each check is a linear search of the
                // list.
                var checkObj = zNetScene.m_prefabs.Find(x => x.name == gm.name);
                if (checkObj == null)
                {
                    zNetScene.m_prefabs.Add(gm);
                }
                else
                {
                    Debug.LogWarning("Object exists: " + gm.name);
                }
            }

            foreach (var gm in buildPrefabs)
            {
                var checkObj = zNetScene.m_prefabs.Find(x => x.name == gm.name);
                if (checkObj == null)
                {
                    zNetScene.m_prefabs.Add(gm);
                }
                else
                {
                    Debug.LogWarning("Object exists: " + gm.name);
                }
            }

            foreach (var gm in vfxPrefabs)
            {
                var checkObj = zNetScene.m_prefabs.Find(x => x.name == gm.name);
                if (checkObj == null)
                {
                    zNetScene.m_prefabs.Add(gm);
                }
                else
                {
                    Debug.LogWarning("Object exists: " + gm.name);
                }
            }

           

            // Null entries are dropped before the name lookups below, whose lambdas read x.name on
            // every entry.
            zNetScene.m_prefabs.RemoveAll(x => x == null);

            // Both steps look up vanilla prefabs by name (Cultivator, Hammer) and expect them to
            // carry an ItemDrop with a piece table.
            addPlantstoCultivator(zNetScene);
            setupBuildPiecesList(zNetScene);
        }
        private void setupBuildPiecesList(ZNetScene zNetScene)
        {
            // Each hammer variant found in the scene is given the base Hammer's PieceTable object,
            // so all of them show the one list of pieces that the loop below extends; a variant
            // not in the scene is skipped.
            var hammers = new[] { "Hammer", "HammerIron", "HammerDverger", "HammerBlackmetal" };
            var hammer = zNetScene.m_prefabs.Find(x => x.name == "Hammer");
            var addPieceTable = hammer.GetComponent<ItemDrop>().m_itemData.m_shared.m_buildPieces;


            foreach (var h in hammers)
            {
                addBuildpiecesToOtherHammer(h, addPieceTable, zNetScene);
            }

            // Read after the sharing step, so adding here changes the table that every hammer now
            // points to.
            var pieces = addPieceTable.m_pieces;

            //add buildpieces to hammer
            foreach (var gameObject in buildPrefabs)
            {
                // The raven prefab is copied onto the piece before it is listed.
                setupRavenGuide(gameObject,zNetScene.m_prefabs);

                AddToBuildList(gameObject, pieces);
            }
        }
        private void addBuildpiecesToOtherHammer(string name, PieceTable pieceTable, ZNetScene zNetScene)
        {
            var hammer = zNetScene.m_prefabs.Find(x => x.name == name);

            if (hammer == null)
            {
                return;
            }

            hammer.GetComponent<ItemDrop>().m_itemData.m_shared.m_buildPieces = pieceTable;
        }

        /// <summary>
        /// Gives a piece that has a direct child named GuidePoint the raven prefab used by the
        /// vanilla workbench's GuidePoint. Pieces without that child are left alone, and if no
        /// raven is found a warning is logged and nothing changes.
        /// </summary>
        public void setupRavenGuide(GameObject gameObject,List<GameObject> gameObjects)
        {
            GameObject BlackForestRaven = null;


            var guidePoint =  gameObject.transform.Find("GuidePoint");
            if (guidePoint == null)
            {
                return;
            }
            var workbench = gameObjects.Find(x => x.name == "piece_workbench");
            if (workbench != null)
            {
                var guidePointWorkbench = workbench.transform.Find("GuidePoint").gameObject;

                if (guidePointWorkbench != null)
                {
                    var guidePointComponent = guidePointWorkbench.GetComponent<GuidePoint>();
                    if (guidePointComponent != null)
                    {
                        BlackForestRaven = guidePointComponent.m_ravenPrefab;
                    }
                }
            }

            
            if (BlackForestRaven == null)
            {
                Debug.LogWarning("Ravens not found");
                return;
            }
           

            // Expects the piece's GuidePoint child to carry a GuidePoint component.
            guidePoint.GetComponent<GuidePoint>().m_ravenPrefab = BlackForestRaven;
        }
        /// <summary>
        /// Adds the build pieces through the Hammer item in ObjectDB instead of ZNetScene;
        /// AddToBuildList's name check means a piece already in that table is not added again.
        /// </summary>
        public void setupBuildPiecesListDB()
        {
            var hammerPrefab = ObjectDB.instance.m_items.Find(x => x.name == "Hammer");
            var pieces = hammerPrefab.GetComponent<ItemDrop>().m_itemData.m_shared.m_buildPieces.m_pieces;
            foreach (var gameObject in buildPrefabs) AddToBuildList(gameObject, pieces);
        }
        /// <summary>
        /// Adds the prefab only if no entry of the same name is in the list, so repeated calls
        /// leave one entry per name.
        /// </summary>
        private void AddToBuildList(GameObject prefab, List<GameObject> buildPieces)
        {
            var foundObject = buildPieces.Find(x => x.name == prefab.name);
            if (foundObject == null)
            {
                buildPieces.Add(prefab);
            }
        }
        /// <summary>
        /// Appends every plant prefab to the Cultivator's piece table with no name check, so each
        /// call adds the whole list again.
        /// </summary>
        private void addPlantstoCultivator(ZNetScene zNetScene)
        {
            var cultivator = zNetScene.m_prefabs.Find(x => x.name == "Cultivator");
            var pieceTable = cultivator.GetComponent<ItemDrop>().m_itemData.m_shared.m_buildPieces;
            var buildPieces = pieceTable.m_pieces;
            foreach (var gameObject in plantPrefabs)
            {
                buildPieces.Add(gameObject);
            }
        }
       

        #region FxFix

        /// <summary>
        /// The replacer is stored before the fix steps because each of them reads the field; every
        /// prefab list is passed to its matching FxReplacment method.
        /// </summary>
        public void FixAllFx(FxReplacment fxReplacment)
        {
            this.fxReplacment = fxReplacment;
            fixBuildPiecesFX();
            fixVegetationFX();
            fixItemFX();
            fixMonsterFX();
            fixOtherFX();
        }
        /// <summary>
        /// For each item whose name is in potions, collects the status effects from its consume,
        /// set, equip and attack slots. The logged count covers the whole statusEffects list,
        /// including entries added earlier.
        /// </summary>
        private void loadStatusFromPotion()
        {
            string[] potions =
            {
                
            };

            foreach (var item in itemPrefabs)
            {
                if (potions.Contains(item.name))
                {
                    var itemData = item.GetComponent<ItemDrop>();
                    var sharedData = itemData.m_itemData.m_shared;

                    checkForStatus(sharedData.m_consumeStatusEffect);
                    checkForStatus(sharedData.m_setStatusEffect);
                    checkForStatus(sharedData.m_equipStatusEffect);
                    checkForStatus(sharedData.m_attackStatusEffect);
                }
            }
            
            Debug.Log("Loaded Potion status: " + statusEffects.Count);
        }

        /// <summary>
        /// Null slots are skipped; the same effect found on two items is added twice.
        /// </summary>
        private void checkForStatus(StatusEffect status)
        {
            if (status != null)
            {
                statusEffects.Add(status);
            }
        }
        private void fixVegetationFX()
        {
            foreach (var prefab in vegetationPrefabs)
            {
                fxReplacment.ReplaceOnVegetation(prefab);
            }
        }

        private void fixBuildPiecesFX()
        {
            foreach (var prefab in buildPrefabs) fxReplacment.ReplaceFxOnPiece(prefab);
        }

        private void fixItemFX()
        {
            foreach (var prefab in itemPrefabs) fxReplacment.ReplaceOnItem(prefab);
        }

        private void fixMonsterFX()
        {
            foreach (var prefab in monsterPrefabs) fxReplacment.ReplaceOnMonster(prefab);
        }

        private void fixOtherFX()
        {
            foreach (var prefab in vfxPrefabs) fxReplacment.ReplaceOnObject(prefab);
        }

        #endregion

        #region AssetBundles

        /// <summary>
        /// Finds the manifest resource whose name ends with filename, so any namespace prefix on
        /// the resource name still matches; the using block closes the stream once LoadFromStream
        /// returns.
        /// </summary>
        private AssetBundle GetAssetBundleFromResources(string filename)
        {
            var execAssembly = Assembly.GetExecutingAssembly();
            var resourceName = execAssembly.GetManifestResourceNames()
                .Single(str => str.EndsWith(filename));
            using (var stream = execAssembly.GetManifestResourceStream(resourceName))
            {
                return AssetBundle.LoadFromStream(stream);
            }
        }

        /// <summary>
        /// Each loader follows the same steps: build basePath + folder + name + ".prefab", log and
        /// skip a name the bundle lacks, queue the prefab's materials with
        /// ShaderReplacment.Replace, then add the prefab to its list.
        /// </summary>
        private void loadPlants(string basePath)
        {
            var path = basePath + "Plants/";
            string[] list = { };
            foreach (var s in list)
            {
                var prefab = assetBundle.LoadAsset<GameObject>(path + s + ".prefab");
                if (prefab == null)
                {
                    Debug.LogWarning("Could not find plant with name: " + s);
                    continue;
                }

                // Replace has to see the prefab here so that its materials are queued before
                // runMaterialFix runs.
                ShaderReplacment.Replace(prefab);

                plantPrefabs.Add(prefab);
            }
        }

        /// <summary>
        /// Takes its names from BuildPieceList.buildPieces; called from loadAssets, a piece named X
        /// resolves to Assets/Custom/Comission/Rome/Pieces/X.prefab.
        /// </summary>
        private void loadPieces(string basePath)
        {
            var path = basePath + "Pieces/";
            string[] list = BuildPieceList.buildPieces;
            foreach (var s in list)
            {
                var prefab = assetBundle.LoadAsset<GameObject>(path + s + ".prefab");
                if (prefab == null)
                {
                    Debug.LogWarning("Could not find piece with name: " + s);
                    continue;
                }

                ShaderReplacment.Replace(prefab);

                buildPrefabs.Add(prefab);
            }
        }

        private void loadItems(string basePath)
        {
            var path = basePath + "Items/";
            string[] list = { };
            foreach (var s in list)
            {
                var prefab = assetBundle.LoadAsset<GameObject>(path + s + ".prefab");
                if (prefab == null)
                {
                    Debug.LogWarning("Could not find item with name: " + s);
                    continue;
                }

                ShaderReplacment.Replace(prefab);

                itemPrefabs.Add(prefab);
            }
        }

        private void loadVegetation(string basePath)
        {
            var path = basePath + "Vegetation/";
            string[] list = { };
            foreach (var s in list)
            {
                var prefab = assetBundle.LoadAsset<GameObject>(path + s + ".prefab");
                if (prefab == null)
                {
                    Debug.LogWarning("Could not find vegegation with name: " + s);
                    continue;
                }

                ShaderReplacment.Replace(prefab);

                vegetationPrefabs.Add(prefab);
            }
        }

        /// <summary>
        /// Prefabs loaded here go into vfxPrefabs, which AddPrefabsToZnetScene registers and
        /// fixOtherFX passes to ReplaceOnObject.
        /// </summary>
        private void loadOther(string basePath)
        {
            var path = basePath + "Other/";


            string[] list = {"sfx_queendoor_open1"};
            foreach (var s in list)
            {
                var prefab = assetBundle.LoadAsset<GameObject>(path + s + ".prefab");
                if (prefab == null)
                {
                    Debug.LogWarning("Could not find object with name: " + s);
                    continue;
                }

                ShaderReplacment.Replace(prefab);

                vfxPrefabs.Add(prefab);
            }
        }
        #endregion


        /// <summary>
        /// Adds bear-meat and potato conversions to both the iron and the plain cooking station.
        /// The same two ItemConversion objects are shared by both stations, and each call adds them
        /// again.
        /// </summary>
        public void setIronHook(ZNetScene zNetScene)
        {
            var cookingStationIron = zNetScene.m_prefabs.Find(x => x.name == "piece_cookingstation_iron");

            var cookingStation = zNetScene.m_prefabs.Find(x => x.name == "piece_cookingstation");
            CookingStation.ItemConversion bearToFried = new CookingStation.ItemConversion();
            // Expects BearMeat, BearMeatCooked, Potato and PotatoFried to exist in the scene with
            // an ItemDrop; the conversions are built before either station is checked.
            bearToFried.m_from = zNetScene.m_prefabs.Find(x => x.name == "BearMeat").GetComponent<ItemDrop>();
            bearToFried.m_to = zNetScene.m_prefabs.Find(x => x.name == "BearMeatCooked").GetComponent<ItemDrop>();
            bearToFried.m_cookTime = 40;


            CookingStation.ItemConversion potatoToFried = new CookingStation.ItemConversion();
            potatoToFried.m_from = zNetScene.m_prefabs.Find(x => x.name == "Potato").GetComponent<ItemDrop>();
            potatoToFried.m_to = zNetScene.m_prefabs.Find(x => x.name == "PotatoFried").GetComponent<ItemDrop>();
            potatoToFried.m_cookTime = 30;

            if (cookingStationIron != null)
            {
                var cookingStationIronComponent = cookingStationIron.GetComponent<CookingStation>();
                cookingStationIronComponent.m_conversion.Add(potatoToFried);
                cookingStationIronComponent.m_conversion.Add(bearToFried);
            }

            if (cookingStation != null)
            {
                var cookingStationComponent = cookingStation.GetComponent<CookingStation>();
                cookingStationComponent.m_conversion.Add(potatoToFried);
                cookingStationComponent.m_conversion.Add(bearToFried);
            }
        }

        /// <summary>
        /// Both meat piles are expected to exist. Their main item becomes RawMeat only if RawMeat
        /// is found; otherwise the existing m_itemPrefab stays.
        /// </summary>
        public void setupPickableDrops(ZNetScene zNetScene)
        {
            var meadowsMeatPile01 = zNetScene.m_prefabs.Find(x => x.name == "Pickable_MeadowsMeatPile01");
            var meadowsMeatPile02 = zNetScene.m_prefabs.Find(x => x.name == "Pickable_MeadowsMeatPile02");

            var pickableComponent = meadowsMeatPile01.GetComponent<Pickable>();
            var pickableComponent2 = meadowsMeatPile02.GetComponent<Pickable>();

            var raw= getItem(zNetScene, "RawMeat");
            if (raw!= null)
            {
                pickableComponent.m_itemPrefab = raw;
                pickableComponent2.m_itemPrefab = raw;
            }

            // The extra drops are rebuilt for each pile whether or not RawMeat was found.
            createExtraDrops(pickableComponent,zNetScene);
            createExtraDrops(pickableComponent2,zNetScene);
        }

        /// <summary>
        /// Replaces the pile's extra-drop list outright; a name matching neither case leaves it
        /// with an empty list.
        /// </summary>
        private void createExtraDrops(Pickable pickable, ZNetScene zNetScene)
        {
            var dropList = new List<DropTable.DropData>();

            switch (pickable.gameObject.name)
            {
                case "Pickable_MeadowsMeatPile01":
                    // The last argument is stored as the entry's weight. The four weights for this
                    // pile add up to 1.0, and those for the second pile to 1.1.
                    dropList.Add(createDrop(zNetScene,"RawMeat", 1, 1, 0.4f));
                    dropList.Add(createDrop(zNetScene, "DeerMeat", 1, 1, 0.2f));
                    dropList.Add(createDrop(zNetScene,"NeckTail", 1, 2, 0.3f));
                    dropList.Add(createDrop(zNetScene,"Honey", 1, 2, 0.1f));
                    break;
                case "Pickable_MeadowsMeatPile02":
                    dropList.Add(createDrop(zNetScene, "RawMeat", 1, 1, 0.4f));
                    dropList.Add(createDrop(zNetScene, "Coins", 5, 15, 0.2f));
                    dropList.Add(createDrop(zNetScene,"BoneFragments", 1, 3, 0.2f));
                    dropList.Add(createDrop(zNetScene,"NeckTail", 1, 2, 0.3f));
                    break;
                
                    
            }

            pickable.m_extraDrops.m_drops = dropList;

        }

        /// <summary>
        /// An item name not found in the scene gives an entry whose m_item is null.
        /// </summary>
        private DropTable.DropData createDrop(ZNetScene zNetScene, string name, int min, int max, float chance)
        {
            return new DropTable.DropData
            {
                m_stackMin = min,
                m_stackMax = max,
                m_weight = chance,
                m_item = getItem(zNetScene, name)
            };
        }

        /// <summary>
        /// Returns the first scene prefab with exactly this name, or null.
        /// </summary>
        private GameObject getItem(ZNetScene zNetScene, string name)
        {
            return zNetScene.m_prefabs.Find(x => x.name == name);
        }
    }
}
