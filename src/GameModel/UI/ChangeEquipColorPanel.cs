/*
 * Lets the player pick an owned piece of equipment by body part, preview it on a model and tint it
 * with a color picker. Each part toggle under EquipPartList names an EquipPart through
 * PartContrastList. changeEquipPart filters GameMain.Character.EquipObjects to that part and hands
 * EquipItem rows to a DelayLoadGrid, which creates and shows each row through callbacks. A row's
 * click calls TryLoad, which clones the prefab under avatarPoint and keeps its
 * SkinnedMeshRenderer, so ColorPicker changes reach that model's material. Character add, update
 * and remove events keep the items dictionary and the grid in step.
 */
#pragma warning disable 1591
using System;
using System.Collections.Generic;
using GameModel.Data;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using Proto.GameModel;
using GameModel.Control;
using TMPro;

namespace GameModel.UI
{
	public class ChangeEquipColorPanel : PanelBase
	{
		/// <summary>
		/// Binds one grid entry to its EquipPartData; the grid builds the visible row only when it
		/// calls the delegates set in the constructor, so every UI field stays null until Show
		/// runs.
		/// </summary>
		private class EquipItem
		{
			private GameObject root = null;
			public DelayLoadGrid.GridItem Item { get; private set; }
			public EquipPartData Data { get; private set; }

			private Image ClothingIcon;
			private Image ClothingBack;
			private Image Glare;
			private Image Onlocked;
			private Image Gender;
			private TextMeshProUGUI ClothingName;
			private TextMeshProUGUI Information;
			private Toggle ClothingBackButton;
			private GameObject Selected;

			public EquipItem(DelayLoadGrid.GridItem _item, EquipPartData _data)
			{
				Item = _item;

				this.Data = _data;
				_item.OnCreateInstance = this.CreateInstance;
				_item.OnShow = this.Show;
			}

			/// <summary>
			/// Takes an object from the "EquipItem" pool when one is returned and instantiates the
			/// prefab only otherwise, so shown rows may be reused objects.
			/// </summary>
			private GameObject CreateInstance(GameObject prefab)
			{
				GameObject go = PanelManager.GetItemFromPool("EquipItem");
				return (go == null) ? GameObject.Instantiate(prefab) : go;
			}

			/// <summary>
			/// Fills the row's visuals from ed. Three layers named Icon plus "_AC", "_BW01" and
			/// "_BW02" load asynchronously from IconBundle, each falling back to transparentDefault
			/// from ui/equipicon when its load yields null. The badge, back and glare sprites come
			/// from ui/commonsprite, named by the enum's int value: Quality 3 gives
			/// "ClothingBack_3" and "Glare_3".
			/// </summary>
			public void Update(EquipPartData ed) 
			{
				this.Data = ed;

				// These locals are captured by the load callbacks, and each callback writes only
				// its own layer.
				Sprite SourceTextureMain = null;
                ResourceLoader.Instance.LoadAssetAsyn<Sprite>(this.Data.TypeData.IconBundle, this.Data.TypeData.Icon + "_AC",
                    (sourceTextureMain) =>
                    {
                        SourceTextureMain = sourceTextureMain;
                        if(SourceTextureMain == null)
						{
                            ResourceLoader.Instance.LoadAssetAsyn<Sprite>("ui/equipicon", "transparentDefault",
                            (transparentDefault) =>
                            {
                                SourceTextureMain = transparentDefault;
                            });
                        }
                    });
				
				Sprite SourceTextureClothMask01 = null;
				ResourceLoader.Instance.LoadAssetAsyn<Sprite>(this.Data.TypeData.IconBundle, this.Data.TypeData.Icon + "_BW01",
				(sourceTextureClothMask01) =>
				{
					SourceTextureClothMask01 = sourceTextureClothMask01;
					if (SourceTextureClothMask01 == null)
					{
						ResourceLoader.Instance.LoadAssetAsyn<Sprite>("ui/equipicon", "transparentDefault",
						(transparentDefault) =>
						{
							SourceTextureClothMask01 = transparentDefault;
						});
					}
				});

                Sprite SourceTextureClothMask02 = null;
                ResourceLoader.Instance.LoadAssetAsyn<Sprite>(this.Data.TypeData.IconBundle, this.Data.TypeData.Icon + "_BW02",
                    (sourceTextureClothMask02) =>
                    {
                        SourceTextureClothMask02 = sourceTextureClothMask02;
                        if (SourceTextureClothMask02 == null)
						{
                            ResourceLoader.Instance.LoadAssetAsyn<Sprite>("ui/equipicon", "transparentDefault",
                            (transparentDefault) =>
                            {
                                SourceTextureClothMask02 = transparentDefault;

								if (ClothingIcon != null)
                                {
                                    // The combined icon is built only in this callback, from
                                    // whatever the _AC and _BW01 loads have stored in the captured
                                    // locals by then. GetColor(0) tints the first mask and
                                    // GetColor(1) the second.
                                    Texture resutTexture = CombinTextureWithShader.CombinItem(Shader.Find("Custom/CombinIconTexture"),
                                        SourceTextureMain.texture, SourceTextureClothMask01.texture, SourceTextureClothMask02.texture,
                                        this.Data.GetColor(0),
                                        this.Data.GetColor(1));
                                    // The cast requires the combined texture to be a Texture2D;
                                    // the rect covers the whole texture and the pivot is its
                                    // center.
                                    Sprite resutSprite = Sprite.Create((Texture2D)resutTexture,
                                        new Rect(0.0f, 0.0f, resutTexture.width, resutTexture.height),
                                        new Vector2(0.5f, 0.5f));
                                    ClothingIcon.sprite = resutSprite;
                                    ClothingIcon.overrideSprite = resutSprite;

								}
							}); 
                        }
						else
						{
							// The _BW02 mask loaded directly, so the icon is combined at once with
							// the same shader and the two colors.
							if (ClothingIcon != null)
							{
								Color white = Color.white;
                                Texture resutTexture = CombinTextureWithShader.CombinItem(Shader.Find("Custom/CombinIconTexture"),
                                        SourceTextureMain.texture, SourceTextureClothMask01.texture, SourceTextureClothMask02.texture,
                                        this.Data.GetColor(0),
                                        this.Data.GetColor(1));
                                Sprite resutSprite = Sprite.Create((Texture2D)resutTexture,
                                        new Rect(0.0f, 0.0f, resutTexture.width, resutTexture.height),
                                        new Vector2(0.5f, 0.5f));
                                ClothingIcon.sprite = resutSprite;
								ClothingIcon.overrideSprite = resutSprite;
                            }
						}
                    });


				ResourceLoader.Instance.LoadAssetAsyn<Sprite>("ui/commonsprite", "Gender" + ((int)this.Data.TypeData.Gender),
	            (o) =>
	            {
                    if (ClothingIcon != null)
                    {
						Gender.sprite = o;
						Gender.overrideSprite = o;
					}					

		        }, 0, default(UnloadLevel), true);	

				ResourceLoader.Instance.LoadAssetAsyn<Sprite>("ui/commonsprite", "ClothingBack_" + ((int)this.Data.TypeData.Quality),
	            (o) =>
	            {
                    if (ClothingIcon != null)
                    {
                        ClothingBack.sprite = o;
						ClothingBack.overrideSprite = o;
					}
                }, 0, default(UnloadLevel), true);

				ResourceLoader.Instance.LoadAssetAsyn<Sprite>("ui/commonsprite", "Glare_" + ((int)this.Data.TypeData.Quality),
	            (o) =>
	            {
                    if (Glare != null)
                    {
                        Glare.sprite = o;
						Glare.overrideSprite = o;
					}
                }, 0, default(UnloadLevel), true);

                // The name is set synchronously, unlike the sprites above, which arrive in their
                // callbacks.
                if (ClothingName != null)
				{
					ClothingName.text = this.Data.TypeData.Name;
                }
			}

			/// <summary>
			/// Looks up the row's parts by child name each time the grid shows it; the
			/// "ClothingBack" child supplies both the background Image and the selection Toggle.
			/// </summary>
			public void Show(GameObject go)
			{
				root = go;
				Selected = go.FindChildByName("Selected");
				ClothingIcon = go.FindChildByName("ClothingIcon").GetComponent<Image>();
				ClothingBack = go.FindChildByName("ClothingBack").GetComponent<Image>();
				Glare = go.FindChildByName("Glare").GetComponent<Image>();
				Onlocked = go.FindChildByName("Onlocked").GetComponent<Image>();
				Gender = go.FindChildByName("Gender").GetComponent<Image>();
                ClothingName = go.FindChildByName("ClothingName").GetComponent<TextMeshProUGUI>();
                Information = go.FindChildByName("Information").GetComponent<TextMeshProUGUI>();
				ClothingBackButton = go.FindChildByName("ClothingBack").GetComponent<Toggle>();
				ClothingBackButton.onValueChanged.RemoveAllListeners();

				// Items whose Gender differs from the current player's avatar are greyed to
				// 155,155,155 and detached from the toggle group and its check graphic, but the
				// click listener below is still added.
				if (!(this.Data.TypeData.Gender == SceneManager.CurrentScene.CurrentPlayer.AvatarTypeData.Gender))
				{
					this.ClothingBackButton.group = null;
					this.ClothingBackButton.graphic = null;
					this.ClothingBack.color = new Color32(155, 155, 155, 255);
					this.Glare.color = new Color32(155, 155, 155, 255);
					this.Gender.color = new Color32(155, 155, 155, 255);
					this.Onlocked.color = new Color32(155, 155, 155, 255);
                    this.ClothingIcon.color = new Color32(155, 155, 155, 255);
                }

				// The pooled row's earlier listeners were removed above. Only the on state acts in
				// OnClick, so turning a toggle off does nothing.
				this.ClothingBackButton.onValueChanged.AddListener(value => { OnClick(); });

                // Runs after the lookups because Update's callbacks write to these fields.
                Update(Data);
			}

			/// <summary>
			/// Clears the icon and name before returning root to the same "EquipItem" pool that
			/// CreateInstance draws from.
			/// </summary>
			private void Hide()
			{
                ClothingIcon.sprite = null;
                ClothingName.text = "";

                PanelManager.CacheItemToPool("EquipItem", root);
            }

			/// <summary>
			/// Shows this row's Selected marker and asks the panel instance to load the model;
			/// other rows' markers are not changed here.
			/// </summary>
			private void OnClick()
			{
				if (this.ClothingBackButton.isOn)
				{
                    Selected.SetActive(true);
                    PanelManager.ChangeEquipColorPanel.TryLoad(this, Selected);					
				}
            }
		}

		public GameObject ChangeAvatarList;
		public Transform avatarPoint;
		public DelayLoadGrid ChangeAvatarListDLG;
		public Button goMain;
		public Button clothingSave;
		public GameObject EquipPartList;
		Toggle Hair;
		/// <summary>
		/// Filled in Initialize with every Toggle under EquipPartList; Show reads it to find which
		/// part is on.
		/// </summary>
		private Toggle[] equipPartItem = new Toggle[0];
		ColorPicker colorPicker;
		Transform camera;
		Renderer thisRender;
		/// <summary>
		/// Keys are toggle GameObject names; ChangeEquip ignores a toggle whose name is not listed.
		/// </summary>
		private Dictionary<string, EquipPart> PartContrastList = new Dictionary<string, EquipPart>
		{
			{ "Hair", EquipPart.头发 },
			{ "Bottom", EquipPart.下装 },
			{ "Shoes", EquipPart.鞋子 },
			{ "Hand", EquipPart.手套 },
			{ "Wing", EquipPart.翅膀 },
			{ "Face", EquipPart.表情 },
			{ "Glasses", EquipPart.眼镜 },
			{ "Socks", EquipPart.袜子 },
			{ "Jacket", EquipPart.上装 },
			{ "LongClothes", EquipPart.套装 },
		};
		private List<long> DefaultEquipList = new List<long>();
		/// <summary>
		/// Keyed by equipment Id and shared by InitializeItems and the character event handlers.
		/// </summary>
		private Dictionary<long, EquipItem> items = new Dictionary<long, EquipItem>();

		public GameObject newObj;

		public override string BundleName
		{
			get { return "ui/changeequipcolorpanel"; }
		}

		public override string AssetName
		{
			get { return "ChangeEquipColorPanel"; }
		}

		public override bool IsRoot
		{
			get { return true; }
		}

		public override bool HideSceneCamera
		{
			get { return true; }
        }

		/// <summary>
		/// Child lookups are by name, so renaming any of these objects in the prefab breaks them.
		/// </summary>
		protected override void Initialize(GameObject go)
		{
			EquipPartList = go.FindChildByName("EquipPartList");
			Hair = EquipPartList.FindChildByName("Hair").GetComponent<Toggle>();
			ChangeAvatarList = go.FindChildByName("ChangeAvatarList");
			ChangeAvatarListDLG = this.ChangeAvatarList.GetComponent<DelayLoadGrid>();

			goMain = go.FindChildByName("goMain").GetComponent<Button>();
			goMain.onClick.AddListener(GoMainPanel);

			clothingSave = go.FindChildByName("clothingSave").GetComponent<Button>();

			avatarPoint = go.FindChildByName("avatarPoint").transform;

            this.colorPicker = go.FindChildByName("ColorPicker").GetComponent<ColorPicker>();
            this.camera = go.FindChildByName("Camera").transform;

            // These three handlers are removed again in Hide.
            GameMain.Character.OnAddEquipObject += Character_OnAddEquipObject;
			GameMain.Character.OnUpdateEquipObject += Character_OnUpdateEquipObject;
            GameMain.Character.OnRemoveEquipObject += Character_OnRemoveEquipObject;

            this.equipPartItem = EquipPartList.GetComponentsInChildren<Toggle>();

			foreach (var item in this.equipPartItem)
			{
				// The listener ignores value, so both switching on and switching off rebuild the
				// list for that toggle's part.
				item.onValueChanged.AddListener(value => { ChangeEquip(item.name); });
			}

			PanelManager.SettingPanel.OnAvatarRotateSpeedChanged += ChangedAvatarRotateSpeed;
			this.colorPicker.onValueChanged.AddListener(this.ChangeColor);
		}

		/// <summary>
		/// Writes to sharedMaterial, so every renderer using that material changes too; before the
		/// first TryLoad, thisRender is null and a color change does nothing.
		/// </summary>
		void ChangeColor(Color c)
		{
			if(thisRender != null)
            {
				thisRender.sharedMaterial.SetColor("_ClothColor", c);
			}
		}

		/// <summary>
		/// Scales the per-event rotation in OnTouchDrag; SettingPanel's event replaces it.
		/// </summary>
		private float avatarRotateSpeed = 30f;

		public void ChangedAvatarRotateSpeed(float f)
		{
			avatarRotateSpeed = f;
		}

        /// <summary>
        /// Acts only on Ids already listed; the rebuilt data sets TempType and DefaultType both to
        /// the equipment's current type.
        /// </summary>
        private void Character_OnUpdateEquipObject(EquipData obj)
        {
            if (this.items.ContainsKey(obj.Id))
            {
                var item = this.items[obj.Id];
                item.Update(new EquipPartData {
                    TempType = obj.Type,
                    Data = obj,
                    TypeData = DataManager.FindEquipType(obj.Type),
                    DefaultType = obj.Type
                });
            }
        }
         
        /// <summary>
        /// Removes the row from both the dictionary and the grid, so later update events for that
        /// Id are ignored.
        /// </summary>
        private void Character_OnRemoveEquipObject(EquipData obj)
        {
            if (this.items.ContainsKey(obj.Id))
            {
                var item = this.items[obj.Id];
                this.items.Remove(obj.Id);
                ChangeAvatarListDLG.RemoveItem(item.Item);
            }
        }

        /// <summary>
        /// Adds a row for the new equipment whatever part is listed, then has the grid reinitialize
        /// its current items.
        /// </summary>
        private void Character_OnAddEquipObject(EquipData obj)
        {
            var item = ChangeAvatarListDLG.AddItem();
            item.Name = "item" + obj.Id;
            var eItem = new EquipItem(item, new EquipPartData {
                TempType = obj.Type,
                Data = obj,
                TypeData = DataManager.FindEquipType(obj.Type),
                DefaultType = obj.Type
            });
            this.items[obj.Id] = eItem;
            ChangeAvatarListDLG.InitializeItems();
        }

		/// <summary>
		/// Detaches the character events attached in Initialize.
		/// </summary>
		public override void Hide()
		{
            base.Hide();
            GameMain.Character.OnAddEquipObject -= Character_OnAddEquipObject;
            GameMain.Character.OnUpdateEquipObject -= Character_OnUpdateEquipObject;
            GameMain.Character.OnRemoveEquipObject -= Character_OnRemoveEquipObject;
        }

		/// <summary>
		/// Removes the drag handler that Show attached before returning to the main panel.
		/// </summary>
		public void GoMainPanel()
		{
			DragRecognizer drager = GameApplication.Instance.gestures.GetComponent<DragRecognizer>();
            drager.OnGesture -= OnTouchDrag;
            PanelManager.ReturnMainPanel();
		}

		/// <summary>
		/// 100 serves here as the "no match" value. "Hair" yields its mapped part and rebuilds the
		/// list; an unlisted name keeps 100 and leaves the list just cleared.
		/// </summary>
		public void ChangeEquip(string ItemName)
		{
            Extentions.DeleteAllChildren(ChangeAvatarList.gameObject);
            EquipPart part = (EquipPart)100;
            if (!string.IsNullOrEmpty(ItemName) && this.PartContrastList.ContainsKey(ItemName))
            {
                part = this.PartContrastList[ItemName];
            }
            if (part != (EquipPart)100)
            {
                this.changeEquipPart(part);
            }
		}

		/// <summary>
		/// When no owned equipment has part EP, the grid is not reinitialized, so the list stays as
		/// ChangeEquip cleared it.
		/// </summary>
		public void changeEquipPart(EquipPart EP)
		{
			Dictionary<long, EquipData> eds = new Dictionary<long, EquipData>();
			foreach (var item in GameMain.Character.EquipObjects)
			{
				if (DataManager.FindEquipType(item.Value.Type).Part == EP)
				{
					eds.Add(item.Key, item.Value);
				}
			}

			if(eds.Count > 0)
			{
				InitializeItems(eds);
			}
		}

		/// <summary>  
		/// 初始化部件显示  
		/// </summary>  
		/// <param name="eds">输入装备的数据，key：个人穿着背包装备的Id，Value是装备的数据（可以通过装备数据ID再找到文件表配置）</param>
		public void InitializeItems(Dictionary<long, EquipData> eds)
		{
			// Rows are stored by Id, so a later build replaces the entry for the same Id.
			List<DelayLoadGrid.GridItem> List = new List<DelayLoadGrid.GridItem>();
			foreach (var item in eds)
			{
				DelayLoadGrid.GridItem _item = new DelayLoadGrid.GridItem();
				List.Add(_item);
				_item.Name = "item" + item.Key;
				EquipItem eItem = new EquipItem(_item, new EquipPartData { TempType = item.Value.Type, Data = item.Value, TypeData = DataManager.FindEquipType(item.Value.Type), DefaultType = item.Value.Type, });
				this.items[item.Key] = eItem;
			}

			ChangeAvatarListDLG.InitializeItems(List);
        }

		/// <summary>
		/// Loads a clone of the item's prefab. On arrival it clears avatarPoint so only the newest
		/// model remains and keeps its first SkinnedMeshRenderer for ChangeColor. The clone is
		/// parented with local values kept and given a BoxCollider. The camera then moves to the
		/// bounds' center height, keeping x and z, and looks at that center; the prefab must
		/// contain a SkinnedMeshRenderer.
		/// </summary>
		private void TryLoad(EquipItem item, GameObject Selected)
		{
			ResourceLoader.Instance.LoadCloneAsyn(item.Data.TypeData.PrefabBundle, item.Data.TypeData.Prefab, go =>
			{
				avatarPoint.gameObject.DeleteAllChildren();

				SkinnedMeshRenderer renderer = go.GetComponentInChildren<SkinnedMeshRenderer>();

				thisRender = renderer;

				go.transform.SetParent(this.avatarPoint, false);
                BoxCollider box = go.AddComponent<BoxCollider>();

                Vector3 camerPos = camera.position;
                camera.position = new Vector3(camerPos.x, renderer.bounds.center.y, camerPos.z);
                camera.LookAt(renderer.bounds.center);
			});
		}

		/// <summary>
		/// Returns true even when base.Show fails; on success it attaches the drag handler and
		/// rebuilds the list for each toggle that is on.
		/// </summary>
		public override bool Show()
		{

			if (base.Show())
			{
                DragRecognizer drager = GameApplication.Instance.gestures.GetComponent<DragRecognizer>();
                drager.OnGesture += OnTouchDrag;

                foreach (var item in equipPartItem)
				{
					if(item != null && item.isOn && ChangeAvatarList != null)
                    {
						ChangeAvatarList.gameObject.DeleteAllChildren();
						this.ChangeEquip(item.name);
					}
				}
			}

			return true;
        }

        /// <summary>
        /// Only the sign of the drag is used. At speed 30 a rightward drag turns the model -0.3
        /// degrees about Y per gesture event, a leftward drag +0.3. No turn happens while the
        /// pointer is over UI.
        /// </summary>
        private void OnTouchDrag(DragGesture gesture)
        {
            if (Mathf.Abs(gesture.TotalMove.x) > 0.0f && !PanelManager.IsPointerOverUI())
            {
                this.avatarPoint.Rotate(new Vector3(0, -0.01f * this.avatarRotateSpeed * gesture.TotalMove.x / Mathf.Abs(gesture.TotalMove.x), 0));
            }
        }
    }
}
#pragma warning restore 1591
