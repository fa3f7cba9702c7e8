/*
 * Runs one upgrade slot of a shop screen. The slot's current level lives in both PlayerPrefs and a
 * GameSetting field, and OnEnable first brings the two into line. It then shows the level objects
 * for that level and queries the UpgradeRestaurant4 SQLite table for the next rank's coin price,
 * gem price, unlock level and name. A press, through OnPointerDown or ClickItem, opens a shared
 * popup and copies those values into its SetInfoProduct4 component, together with per-rank values
 * that ShowInfo reads for the current and next rank. The press handlers read price, priceGem,
 * _nameItem and txtPrice as LoadInfo left them, so OnEnable or updateState must run after a level
 * change for a press to show current data.
 */
using System;
using System.Data;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.IO;
using Mono.Data.Sqlite;



/// <summary>
/// Unity calls OnEnable each time the slot's object becomes active. It calls OnPointerDown through
/// IPointerDownHandler when the slot is pressed, which needs an EventSystem in the scene and a
/// raycast target on this object or a child.
/// </summary>
public class DragProductUpgrade4 : MonoBehaviour, IPointerDownHandler
{

    /// <summary>
    /// In OnEnable these arrays are indexed 0 to 2 by level, and element 4 is switched on once the
    /// level reaches 3. Any array used by the active _type4 therefore needs at least five entries.
    /// Only the array that matches _type4 is touched.
    /// </summary>
    [SerializeField]
    GameObject[] Pan_BurritoLv;
    [SerializeField]
    GameObject[] Pan_TacoLv;
    [SerializeField]
    GameObject[] DishBurrito;
    [SerializeField]
    GameObject[] DishTaco;
    [SerializeField]
    GameObject[] BurritoLv;
    [SerializeField]
    GameObject[] TacoLv;
    [SerializeField]
    GameObject[] CheeseLv;
    [SerializeField]
    GameObject[] MeatLv;
    [SerializeField]
    GameObject[] GuacaoleLv;
    [SerializeField]
    GameObject[] ChilliLv;
    [SerializeField]
    GameObject[] YorgurtLv;
    [SerializeField]
    GameObject[] SaladLv;
    [SerializeField]
    GameObject[] NachoLv;
    [SerializeField]
    GameObject[] SodaLv;
    [SerializeField]
    GameObject[] MachineNachoLv;
    [SerializeField]
    GameObject[] CokeLv;
    /// <summary>
    /// OnEnable shows this icon when GameSetting.Num_Levels is below levelUnlock. Both press
    /// handlers ignore presses while it is active in the hierarchy.
    /// </summary>
    [SerializeField]
    GameObject iconLock;
    /// <summary>
    /// Player level needed for the next rank. LoadInfo overwrites it from column 4 of the matched
    /// row, so the Inspector value only lasts until a query returns a row.
    /// </summary>
    public int levelUnlock;

    bool unlock;
    /// <summary>
    /// Name of the next rank, from column 5 of the row LoadInfo matched. The press handlers copy it
    /// into the popup's nameItem label.
    /// </summary>
    private string _nameItem;

    /// <summary>
    /// Popup shared by the slots. It must carry a SetInfoProduct4 component, because both press
    /// handlers fetch it with GetComponent and write into it straight away.
    /// </summary>
    public GameObject popupInfo;

    /// <summary>
    /// Matched against the IdProduct column in every query from LoadInfo and ShowInfo, and copied
    /// to the popup as idProductItem.
    /// </summary>
    public int idProduct;

    /// <summary>
    /// Connection, command and reader are replaced by each LoadInfo or ShowInfo call. ConnectDB
    /// makes a fresh connection every time, and each query closes the reader and the connection
    /// before returning.
    /// </summary>
    public SqliteConnection _conn;
    public SqliteCommand _cmd;
    public SqliteDataReader _reader;

    
    /// <summary>
    /// Shows the next rank's coin price as LoadInfo wrote it. The press handlers parse this text
    /// back with int.Parse, so it must hold a plain integer when a press arrives.
    /// </summary>
    [SerializeField]
    Text txtPrice;

    /// <summary>
    /// Popup value labels. Pan, Coke and MachineNacho put level numbers into txt1 and txt2 and
    /// ShowInfo values into txt3 and txt4. The other types put ShowInfo values straight into txt1
    /// and txt2.
    /// </summary>
    [SerializeField]
    Text txt1, txt2, txt3, txt4;

	/// <summary>
	/// Coin and gem labels used with objPriceAll. They are filled only when the next rank's
	/// priceGem is above zero.
	/// </summary>
	[SerializeField]
	Text txtPriceCoin, txtPriceGem;

    /// <summary>
    /// Background sprites for the price labels: enalbe when the player's level reaches levelUnlock,
    /// disable otherwise.
    /// </summary>
    public Sprite enalbe, disable;

	/// <summary>
	/// objPrice is the coin-only price display and objPriceAll the coin-plus-gem display. The
	/// branches in OnEnable leave at most one of them active, and at level 3 both are hidden.
	/// </summary>
	public GameObject objPrice, objPriceAll;

    SetInfoProduct4 infoProduct4;

    /// <summary>
    /// Picks which switch branch runs in OnEnable, OnPointerDown and ClickItem. That sets which
    /// PlayerPrefs key, GameSetting field and level array are used.
    /// </summary>
    public Product_Type4 _type4;

    /// <summary>
    /// Database file path. ConnectDB recomputes it on every call.
    /// </summary>
    private string path = string.Empty;

    /// <summary>
    /// Coin and gem prices of the next rank, from columns 3 and 6. A priceGem above zero switches
    /// OnEnable to the two-currency display, and the press handlers pass priceGem to the popup.
    /// </summary>
    private int price;
	private int priceGem;

    /// <summary>
    /// Works out the database file location and, on first use, copies the packaged database out to
    /// that location. It then opens _conn, preferring a path stored under PATH_DATABASE. Any
    /// exception is logged and swallowed, and the caller goes on to build its command with _conn as
    /// it then stands.
    /// </summary>
    public void ConnectDB()
    {
        try
        {
            // Outside the Windows editor the file is kept under persistentDataPath, since dataPath
            // is the package itself; in the editor it is kept under dataPath.
            if (Application.platform != RuntimePlatform.WindowsEditor)
            {
                path = Application.persistentDataPath + "/" + GameConstan.dataName;

            }
            else
            {
                path = Application.dataPath + "/" + GameConstan.dataName;
            }

            // When no copy exists yet, the file is read from the packaged assets through a jar
            // URL, the form used for files inside an Android package. The empty loop blocks the
            // calling thread until the WWW request finishes, so this first call holds up the
            // frame.
            if (!File.Exists(path))
            {
                WWW load = new WWW("jar:file://" + Application.dataPath + "!/assets/" + GameConstan.dataName);
                while (!load.isDone)
                {
                }
                // Writing the fetched bytes to path means later calls find the file and skip the
                // copy.
                File.WriteAllBytes(path, load.bytes);
            }
            // Open connection to the database.
            if (PlayerPrefs.HasKey("PATH_DATABASE") && File.Exists(PlayerPrefs.GetString("PATH_DATABASE")))
            {
                // The PATH_DATABASE override is used only when the key exists and that file is
                // present. Otherwise the copied, or editor, file at path is opened.
                _conn = new SqliteConnection("URI=file:" + PlayerPrefs.GetString("PATH_DATABASE"));
            }
            else
            {
                _conn = new SqliteConnection("URI=file:" + path);
            }

            // The connection is left open for the caller. LoadInfo and ShowInfo close it after
            // reading their row.
            _conn.Open();
        }
        catch (Exception e)
        {
            // Only logged, so OnEnable and the press handlers carry on after a failed open.
            Debug.Log(e.ToString());
        }

    }

    /// <summary>
    /// Refreshes the slot for its _type4 in four steps. It syncs the level between PlayerPrefs and
    /// GameSetting, shows the matching level objects, loads the next rank and picks the price
    /// display while the level is below 3, then applies the lock state. Pan and dish cases show
    /// levels cumulatively. Ingredient cases show only the one object for the current level.
    /// </summary>
    void OnEnable()
    {

        switch (_type4)
        {
            case Product_Type4.Pan_Burrito:
                {
                    // On first run the GameSetting default is written into PlayerPrefs. On later
                    // runs the stored value is copied back into GameSetting, so once the key
                    // exists the stored level wins over the default.
                    if (!PlayerPrefs.HasKey("R4_Pan1Up"))
                    {
                        PlayerPrefs.SetInt("R4_Pan1Up", GameSetting.Round_Pan_Num);
                    }
                    else
                    {
                        GameSetting.Round_Pan_Num = PlayerPrefs.GetInt("R4_Pan1Up");
                    }

                    // Cumulative display: every element with an index below the level is on. For
                    // example, level 2 shows elements 0 and 1 and hides element 2, and level 0
                    // hides all three.
                    for (int i = 0; i < 3; i++)
                    {
                        if (i < GameSetting.Round_Pan_Num)
                        {
                            Pan_BurritoLv[i].SetActive(true);
                        }
                        else
                        {
                            Pan_BurritoLv[i].SetActive(false);
                        }

                    }

					// Below level 3 the row for rank level+1 is loaded, so level 1 loads rank 2.
					// At level 3 no query runs, both price displays are hidden and element 4 is
					// turned on.
					if (GameSetting.Round_Pan_Num < 3)
					{
						LoadInfo(idProduct, (GameSetting.Round_Pan_Num + 1));
						// A gem price above zero selects the two-currency display and fills both
						// of its labels. Otherwise the coin-only display is shown, and LoadInfo
						// has already written its price into txtPrice.
						if (priceGem > 0)
						{
							txtPriceCoin.text = price.ToString();
							txtPriceGem.text = priceGem.ToString();
							objPriceAll.SetActive(true);
							objPrice.SetActive(false);
						}
						else
						{
							objPriceAll.SetActive(false);
							objPrice.SetActive(true);
						}
					}
					else
					{
						objPriceAll.SetActive(false);
						objPrice.SetActive(false);
						// Element 4 is switched on here but never switched off by this method.
						// Once a slot has shown its top level, that object stays active through
						// later refreshes.
						Pan_BurritoLv[4].SetActive(true);
					}

                    break;
                }


            // Same flow as Pan_Burrito, with key R4_Pan2Up and GameSetting.Square_Pan_Num driving
            // Pan_TacoLv.
            case Product_Type4.Pan_Taco:
                {
                    if (!PlayerPrefs.HasKey("R4_Pan2Up"))
                    {
                        PlayerPrefs.SetInt("R4_Pan2Up", GameSetting.Square_Pan_Num);
                    }
                    else
                    {
                        GameSetting.Square_Pan_Num = PlayerPrefs.GetInt("R4_Pan2Up");
                    }

                    for (int i = 0; i < 3; i++)
                    {
                        if (i < GameSetting.Square_Pan_Num)
                        {
                            Pan_TacoLv[i].SetActive(true);
                        }
                        else
                        {
                            Pan_TacoLv[i].SetActive(false);
                        }

                    }

					if (GameSetting.Square_Pan_Num < 3)
					{
						LoadInfo(idProduct, (GameSetting.Square_Pan_Num + 1));
						if (priceGem > 0)
						{
							txtPriceCoin.text = price.ToString();
							txtPriceGem.text = priceGem.ToString();
							objPriceAll.SetActive(true);
							objPrice.SetActive(false);
						}
						else
						{
							objPriceAll.SetActive(false);
							objPrice.SetActive(true);
						}
					}
					else
					{
						objPriceAll.SetActive(false);
						objPrice.SetActive(false);
						Pan_TacoLv[4].SetActive(true);
					}

                    break;
                }

            // Same flow as Pan_Burrito, with key R4_Disk1Up and GameSetting.Dish_Bugger_Num
            // driving DishBurrito.
            case Product_Type4.Dish_Burrito:
                {
                    if (!PlayerPrefs.HasKey("R4_Disk1Up"))
                    {
                        PlayerPrefs.SetInt("R4_Disk1Up", GameSetting.Dish_Bugger_Num);
                    }
                    else
                    {
                        GameSetting.Dish_Bugger_Num = PlayerPrefs.GetInt("R4_Disk1Up");
                    }

                    for (int i = 0; i < 3; i++)
                    {
                        if (i < GameSetting.Dish_Bugger_Num)
                        {
                            DishBurrito[i].SetActive(true);
                        }
                        else
                        {
                            DishBurrito[i].SetActive(false);
                        }

                    }

					if (GameSetting.Dish_Bugger_Num < 3)
					{
						LoadInfo(idProduct, (GameSetting.Dish_Bugger_Num + 1));
						if (priceGem > 0)
						{
							txtPriceCoin.text = price.ToString();
							txtPriceGem.text = priceGem.ToString();
							objPriceAll.SetActive(true);
							objPrice.SetActive(false);
						}
						else
						{
							objPriceAll.SetActive(false);
							objPrice.SetActive(true);
						}
					}
					else
					{
						objPriceAll.SetActive(false);
						objPrice.SetActive(false);
						DishBurrito[4].SetActive(true);
					}

                    break;
                }


            // Same flow as Pan_Burrito, with key R4_Disk2Up and GameSetting.Dish_Hotdog_Num
            // driving DishTaco.
            case Product_Type4.Dish_Taco:
                {
                    if (!PlayerPrefs.HasKey("R4_Disk2Up"))
                    {
                        PlayerPrefs.SetInt("R4_Disk2Up", GameSetting.Dish_Hotdog_Num);
                    }
                    else
                    {
                        GameSetting.Dish_Hotdog_Num = PlayerPrefs.GetInt("R4_Disk2Up");
                    }

                    for (int i = 0; i < 3; i++)
                    {
                        if (i < GameSetting.Dish_Hotdog_Num)
                        {
                            DishTaco[i].SetActive(true);
                        }
                        else
                        {
                            DishTaco[i].SetActive(false);
                        }

                    }

					if (GameSetting.Dish_Hotdog_Num < 3)
					{
						LoadInfo(idProduct, (GameSetting.Dish_Hotdog_Num + 1));
						if (priceGem > 0)
						{
							txtPriceCoin.text = price.ToString();
							txtPriceGem.text = priceGem.ToString();
							objPriceAll.SetActive(true);
							objPrice.SetActive(false);
						}
						else
						{
							objPriceAll.SetActive(false);
							objPrice.SetActive(true);
						}
					}
					else
					{
						objPriceAll.SetActive(false);
						objPrice.SetActive(false);
						DishTaco[4].SetActive(true);
					}

                    break;
                }


            // Ingredient-style case: the same PlayerPrefs sync and next-rank load as the pan
            // cases, but the level objects are shown exclusively.
            case Product_Type4.Burrito:
                {
                    if (!PlayerPrefs.HasKey("R4_BurritoUp"))
                    {
                        PlayerPrefs.SetInt("R4_BurritoUp", GameSetting.R4_BurritoUp);
                    }
                    else
                    {
                        GameSetting.R4_BurritoUp = PlayerPrefs.GetInt("R4_BurritoUp");
                    }

                    for (int i = 0; i < 3; i++)
                    {
                        // Exclusive display: only the element at index level-1 is active. Level 3
                        // turns on element 2 alone, and level 0 turns all three off.
                        if (i == (GameSetting.R4_BurritoUp - 1))
                        {
                            BurritoLv[i].SetActive(true);
                        }
                        else
                        {
                            BurritoLv[i].SetActive(false);
                        }

                    }

					// As in the pan cases, rank level+1 is loaded below level 3, so R4_BurritoUp 0
					// loads rank 1. At level 3 element 4 is shown and both price displays hide.
					if (GameSetting.R4_BurritoUp < 3)
					{
						LoadInfo(idProduct, (GameSetting.R4_BurritoUp + 1));
						if (priceGem > 0)
						{
							txtPriceCoin.text = price.ToString();
							txtPriceGem.text = priceGem.ToString();
							objPriceAll.SetActive(true);
							objPrice.SetActive(false);
						}
						else
						{
							objPriceAll.SetActive(false);
							objPrice.SetActive(true);
						}
					}
					else
					{
						objPriceAll.SetActive(false);
						objPrice.SetActive(false);
						BurritoLv[4].SetActive(true);
					}

                    break;
                }

            // Same exclusive flow as Burrito, with key R4_TacoUp and TacoLv.
            case Product_Type4.Taco:
                {
                    if (!PlayerPrefs.HasKey("R4_TacoUp"))
                    {
                        PlayerPrefs.SetInt("R4_TacoUp", GameSetting.R4_TacoUp);
                    }
                    else
                    {
                        GameSetting.R4_TacoUp = PlayerPrefs.GetInt("R4_TacoUp");
                    }

                    for (int i = 0; i < 3; i++)
                    {
                        if (i == (GameSetting.R4_TacoUp - 1))
                        {
                            TacoLv[i].SetActive(true);
                        }
                        else
                        {
                            TacoLv[i].SetActive(false);
                        }

                    }
					if (GameSetting.R4_TacoUp < 3)
					{
						LoadInfo(idProduct, (GameSetting.R4_TacoUp + 1));
						if (priceGem > 0)
						{
							txtPriceCoin.text = price.ToString();
							txtPriceGem.text = priceGem.ToString();
							objPriceAll.SetActive(true);
							objPrice.SetActive(false);
						}
						else
						{
							objPriceAll.SetActive(false);
							objPrice.SetActive(true);
						}
					}
					else
					{
						objPriceAll.SetActive(false);
						objPrice.SetActive(false);
						TacoLv[4].SetActive(true);
					}

                    break;
                }

            // Same exclusive flow as Burrito, with key R4_Meat2Up and MeatLv.
            case Product_Type4.Meat:
                {
                    if (!PlayerPrefs.HasKey("R4_Meat2Up"))
                    {
                        PlayerPrefs.SetInt("R4_Meat2Up", GameSetting.R4_Meat2Up);
                    }
                    else
                    {
                        GameSetting.R4_Meat2Up = PlayerPrefs.GetInt("R4_Meat2Up");
                    }

                    for (int i = 0; i < 3; i++)
                    {
                        if (i == (GameSetting.R4_Meat2Up - 1))
                        {
                            MeatLv[i].SetActive(true);
                        }
                        else
                        {
                            MeatLv[i].SetActive(false);
                        }

                    }
					if (GameSetting.R4_Meat2Up < 3)
					{
						LoadInfo(idProduct, (GameSetting.R4_Meat2Up + 1));
						if (priceGem > 0)
						{
							txtPriceCoin.text = price.ToString();
							txtPriceGem.text = priceGem.ToString();
							objPriceAll.SetActive(true);
							objPrice.SetActive(false);
						}
						else
						{
							objPriceAll.SetActive(false);
							objPrice.SetActive(true);
						}
					}
					else
					{
						objPriceAll.SetActive(false);
						objPrice.SetActive(false);
						MeatLv[4].SetActive(true);
					}
                    break;
                }


            // Same exclusive flow as Burrito, with key R4_Cheese2Up and CheeseLv.
            case Product_Type4.Cheese:
                {
                    if (!PlayerPrefs.HasKey("R4_Cheese2Up"))
                    {
                        PlayerPrefs.SetInt("R4_Cheese2Up", GameSetting.R4_Cheese2Up);
                    }
                    else
                    {
                        GameSetting.R4_Cheese2Up = PlayerPrefs.GetInt("R4_Cheese2Up");
                    }

                    for (int i = 0; i < 3; i++)
                    {
                        if (i == (GameSetting.R4_Cheese2Up - 1))
                        {
                            CheeseLv[i].SetActive(true);
                        }
                        else
                        {
                            CheeseLv[i].SetActive(false);
                        }

                    }

					if (GameSetting.R4_Cheese2Up < 3)
					{
						LoadInfo(idProduct, (GameSetting.R4_Cheese2Up + 1));
						if (priceGem > 0)
						{
							txtPriceCoin.text = price.ToString();
							txtPriceGem.text = priceGem.ToString();
							objPriceAll.SetActive(true);
							objPrice.SetActive(false);
						}
						else
						{
							objPriceAll.SetActive(false);
							objPrice.SetActive(true);
						}
					}
					else
					{
						objPriceAll.SetActive(false);
						objPrice.SetActive(false);
						CheeseLv[4].SetActive(true);
					}

                    break;
                }
            case Product_Type4.Guacaole:
                {

                    // Logs the GameSetting value before it is synced from PlayerPrefs, so the
                    // printed number can differ from the level used below.
                    print("GameSetting.R4_GuacaoleUp =" + GameSetting.R4_GuacaoleUp);
                    if (!PlayerPrefs.HasKey("R4_GuacaoleUp"))
                    {
                        PlayerPrefs.SetInt("R4_GuacaoleUp", GameSetting.R4_GuacaoleUp);
                    }
                    else
                    {
                        GameSetting.R4_GuacaoleUp = PlayerPrefs.GetInt("R4_GuacaoleUp");
                    }

                    for (int i = 0; i < 3; i++)
                    {
                        if (i == (GameSetting.R4_GuacaoleUp - 1))
                        {
                            GuacaoleLv[i].SetActive(true);
                        }
                        else
                        {
                            GuacaoleLv[i].SetActive(false);
                        }

                    }
					if (GameSetting.R4_GuacaoleUp < 3)
					{
						LoadInfo(idProduct, (GameSetting.R4_GuacaoleUp + 1));
						if (priceGem > 0)
						{
							txtPriceCoin.text = price.ToString();
							txtPriceGem.text = priceGem.ToString();
							objPriceAll.SetActive(true);
							objPrice.SetActive(false);
						}
						else
						{
							objPriceAll.SetActive(false);
							objPrice.SetActive(true);
						}
					}
					else
					{
						objPriceAll.SetActive(false);
						objPrice.SetActive(false);
						GuacaoleLv[4].SetActive(true);
					}
                    break;
                }



            // Same exclusive flow as Burrito, with key R4_ChilliUp and ChilliLv.
            case Product_Type4.Chilli:
                {
                    if (!PlayerPrefs.HasKey("R4_ChilliUp"))
                    {
                        PlayerPrefs.SetInt("R4_ChilliUp", GameSetting.R4_ChilliUp);
                    }
                    else
                    {
                        GameSetting.R4_ChilliUp = PlayerPrefs.GetInt("R4_ChilliUp");
                    }

                    for (int i = 0; i < 3; i++)
                    {
                        if (i == (GameSetting.R4_ChilliUp - 1))
                        {
                            ChilliLv[i].SetActive(true);
                        }
                        else
                        {
                            ChilliLv[i].SetActive(false);
                        }

                    }
					if (GameSetting.R4_ChilliUp < 3)
					{
						LoadInfo(idProduct, (GameSetting.R4_ChilliUp + 1));
						if (priceGem > 0)
						{
							txtPriceCoin.text = price.ToString();
							txtPriceGem.text = priceGem.ToString();
							objPriceAll.SetActive(true);
							objPrice.SetActive(false);
						}
						else
						{
							objPriceAll.SetActive(false);
							objPrice.SetActive(true);
						}
					}
					else
					{
						objPriceAll.SetActive(false);
						objPrice.SetActive(false);
						ChilliLv[4].SetActive(true);
					}
                    break;
                }

            // Syncs GameSetting.CokeUp with the R4_CokeUp key and loads the next rank below level
            // 3. That refreshes txtPrice, price, priceGem, levelUnlock and _nameItem. No level
            // objects are toggled, and the price displays are left as they were.
            case Product_Type4.Coke:
                {
                    if (!PlayerPrefs.HasKey("R4_CokeUp"))
                    {
                        PlayerPrefs.SetInt("R4_CokeUp", GameSetting.CokeUp);
                    }
                    else
                    {
                        GameSetting.CokeUp = PlayerPrefs.GetInt("R4_CokeUp");
                    }

                    for (int i = 0; i < 3; i++)
                    {
                        if (i == (GameSetting.CokeUp - 1))
                        {
                        }
                        else
                        {
                        }

                    }

					if (GameSetting.CokeUp < 3)
					{
						LoadInfo(idProduct, (GameSetting.CokeUp + 1));
					}
					else
					{
					}

                    break;
                }
            // Same exclusive flow as Burrito, with key R4_Soda2Up and SodaLv.
            case Product_Type4.Soda:
                {
                    if (!PlayerPrefs.HasKey("R4_Soda2Up"))
                    {
                        PlayerPrefs.SetInt("R4_Soda2Up", GameSetting.R4_Soda2Up);
                    }
                    else
                    {
                        GameSetting.R4_Soda2Up = PlayerPrefs.GetInt("R4_Soda2Up");
                    }

                    for (int i = 0; i < 3; i++)
                    {
                        if (i == (GameSetting.R4_Soda2Up - 1))
                        {
                            SodaLv[i].SetActive(true);
                        }
                        else
                        {
                            SodaLv[i].SetActive(false);
                        }

                    }

					if (GameSetting.R4_Soda2Up < 3)
					{
						LoadInfo(idProduct, (GameSetting.R4_Soda2Up + 1));
						if (priceGem > 0)
						{
							txtPriceCoin.text = price.ToString();
							txtPriceGem.text = priceGem.ToString();
							objPriceAll.SetActive(true);
							objPrice.SetActive(false);
						}
						else
						{
							objPriceAll.SetActive(false);
							objPrice.SetActive(true);
						}
					}
					else
					{
						objPriceAll.SetActive(false);
						objPrice.SetActive(false);
						SodaLv[4].SetActive(true);
					}

                    break;
                }
            // Same exclusive flow as Burrito, with key R4_YorgurtUp and YorgurtLv.
            case Product_Type4.Yorgurt:
                {
                    if (!PlayerPrefs.HasKey("R4_YorgurtUp"))
                    {
                        PlayerPrefs.SetInt("R4_YorgurtUp", GameSetting.R4_YorgurtUp);
                    }
                    else
                    {
                        GameSetting.R4_YorgurtUp = PlayerPrefs.GetInt("R4_YorgurtUp");
                    }

                    for (int i = 0; i < 3; i++)
                    {
                        if (i == (GameSetting.R4_YorgurtUp - 1))
                        {
                            YorgurtLv[i].SetActive(true);
                        }
                        else
                        {
                            YorgurtLv[i].SetActive(false);
                        }

                    }

					if (GameSetting.R4_YorgurtUp < 3)
					{
						LoadInfo(idProduct, (GameSetting.R4_YorgurtUp + 1));
						if (priceGem > 0)
						{
							txtPriceCoin.text = price.ToString();
							txtPriceGem.text = priceGem.ToString();
							objPriceAll.SetActive(true);
							objPrice.SetActive(false);
						}
						else
						{
							objPriceAll.SetActive(false);
							objPrice.SetActive(true);
						}
						
					}
					else
					{
						objPriceAll.SetActive(false);
						objPrice.SetActive(false);
						YorgurtLv[4].SetActive(true);
					}

                    break;
                }
            // Same exclusive flow as Burrito, with key R4_SaladUp and SaladLv.
            case Product_Type4.Salad:
                {
                    if (!PlayerPrefs.HasKey("R4_SaladUp"))
                    {
                        PlayerPrefs.SetInt("R4_SaladUp", GameSetting.R4_SaladUp);
                    }
                    else
                    {
                        GameSetting.R4_SaladUp = PlayerPrefs.GetInt("R4_SaladUp");
                    }

                    for (int i = 0; i < 3; i++)
                    {
                        if (i == (GameSetting.R4_SaladUp - 1))
                        {
                            SaladLv[i].SetActive(true);
                        }
                        else
                        {
                            SaladLv[i].SetActive(false);
                        }

                    }
					if (GameSetting.R4_SaladUp < 3)
					{
						LoadInfo(idProduct, (GameSetting.R4_SaladUp + 1));
						if (priceGem > 0)
						{
							txtPriceCoin.text = price.ToString();
							txtPriceGem.text = priceGem.ToString();
							objPriceAll.SetActive(true);
							objPrice.SetActive(false);
						}
						else
						{
							objPriceAll.SetActive(false);
							objPrice.SetActive(true);
						}
					}
					else
					{
						objPriceAll.SetActive(false);
						objPrice.SetActive(false);
						SaladLv[4].SetActive(true);
					}
                    break;
                }
            // Same exclusive flow as Burrito, with key R4_MachineNachoUp and MachineNachoLv.
            case Product_Type4.MachineNacho:
                {
                    if (!PlayerPrefs.HasKey("R4_MachineNachoUp"))
                    {
                        PlayerPrefs.SetInt("R4_MachineNachoUp", GameSetting.R4_MachineNachoUp);
                    }
                    else
                    {
                        GameSetting.R4_MachineNachoUp = PlayerPrefs.GetInt("R4_MachineNachoUp");
                    }

                    for (int i = 0; i < 3; i++)
                    {
                        if (i == (GameSetting.R4_MachineNachoUp - 1))
                        {
                            MachineNachoLv[i].SetActive(true);
                        }
                        else
                        {
                            MachineNachoLv[i].SetActive(false);
                        }

                    }
					if (GameSetting.R4_MachineNachoUp < 3)
					{
						LoadInfo(idProduct, (GameSetting.R4_MachineNachoUp + 1));
						if (priceGem > 0)
						{
							txtPriceCoin.text = price.ToString();
							txtPriceGem.text = priceGem.ToString();
							objPriceAll.SetActive(true);
							objPrice.SetActive(false);
						}
						else
						{
							objPriceAll.SetActive(false);
							objPrice.SetActive(true);
						}
					}
					else
					{
						objPriceAll.SetActive(false);
						objPrice.SetActive(false);
						MachineNachoLv[4].SetActive(true);
					}
                    break;
                }
            // Same exclusive flow as Burrito, with key R4_NachoUp and NachoLv.
            case Product_Type4.Nacho:
                {
                    if (!PlayerPrefs.HasKey("R4_NachoUp"))
                    {
                        PlayerPrefs.SetInt("R4_NachoUp", GameSetting.R4_NachoUp);
                    }
                    else
                    {
                        GameSetting.R4_NachoUp = PlayerPrefs.GetInt("R4_NachoUp");
                    }

                    for (int i = 0; i < 3; i++)
                    {
                        if (i == (GameSetting.R4_NachoUp - 1))
                        {
                            NachoLv[i].SetActive(true);
                        }
                        else
                        {
                            NachoLv[i].SetActive(false);
                        }

                    }

					if (GameSetting.R4_NachoUp < 3)
					{
						LoadInfo(idProduct, (GameSetting.R4_NachoUp + 1));
						if (priceGem > 0)
						{
							txtPriceCoin.text = price.ToString();
							txtPriceGem.text = priceGem.ToString();
							objPriceAll.SetActive(true);
							objPrice.SetActive(false);
						}
						else
						{
							objPriceAll.SetActive(false);
							objPrice.SetActive(true);
						}
					}
					else
					{
						objPriceAll.SetActive(false);
						objPrice.SetActive(false);
						NachoLv[4].SetActive(true);
					}

                    break;
                }


        }

        // Runs after the switch, so it compares against levelUnlock as just loaded for the next
        // rank. For example, Num_Levels 5 against levelUnlock 6 keeps the icon on and sets the
        // disable sprite. At level 3 no query runs, so levelUnlock keeps its earlier or Inspector
        // value.
        if (GameSetting.Num_Levels >= levelUnlock)
        {
            iconLock.SetActive(false);
            // Both price backgrounds get the sprite whichever display is visible. The parent of
            // each label must carry an Image, or GetComponent returns null and the assignment
            // throws.
            txtPrice.transform.parent.GetComponent<Image>().sprite = enalbe;
			txtPriceCoin.transform.parent.GetComponent<Image>().sprite = enalbe;
        }
        else
        {
            iconLock.SetActive(true);
            txtPrice.transform.parent.GetComponent<Image>().sprite = disable;
			txtPriceCoin.transform.parent.GetComponent<Image>().sprite = disable;
        }


    }

    /// <summary>
    /// Runs the rank query for product id and rank index, then stores the matched row's coin price,
    /// unlock level, name and gem price in the fields and txtPrice. If several rows match, the last
    /// one read wins. If none match, the label and fields keep their earlier values.
    /// </summary>
    protected void LoadInfo(int id, int index)
    {
        ConnectDB();
		// select * is read by column position below, so the column order of UpgradeRestaurant4
		// decides what each index means. Adding or reordering columns shifts every GetInt32 and
		// GetString index.
		string select = "select * from UpgradeRestaurant4 where IdProduct=@id and Rank=@rank";
        _cmd = new SqliteCommand(select, _conn);
        // Both values are bound as their decimal text.
        _cmd.Parameters.AddWithValue("@id", id.ToString());
        _cmd.Parameters.AddWithValue("@rank", index.ToString());
        _reader = _cmd.ExecuteReader();
        while (_reader.Read())
        {
			// The coin price goes into both the label and price. The press handlers later parse
			// the label rather than read the field.
			txtPrice.text = _reader.GetInt32(3).ToString();
			price = _reader.GetInt32(3);
            levelUnlock = _reader.GetInt32(4);
            _nameItem = _reader.GetString(5);
			priceGem = _reader.GetInt32(6);
        }
        // Reader, command and connection are closed in this order once the rows are read. Every
        // call opens a new connection through ConnectDB.
        _reader.Close();
        _cmd.Dispose();
        _conn.Close();
    }

    #region IPointerDownHandler implementation
    /// <summary>
    /// Handles a press on the slot. Locked slots and slots whose sixth child is active are ignored.
    /// Otherwise the popup opens and receives the price, gem price, id, name and type, and the
    /// per-type switch fills the comparison labels and the popup's setNew.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        // A locked slot, shown by the active iconLock, does nothing on a press.
        if (iconLock.activeInHierarchy)
        {
            return;
        }
        // An active child at index 5 also blocks the press. The transform needs at least six
        // children, or GetChild throws.
        if (transform.GetChild(5).gameObject.activeInHierarchy)
        {
            return;
        }
        SoundManager.instance.SoundButtonClick();
        popupInfo.SetActive(true);
        infoProduct4 = popupInfo.GetComponent<SetInfoProduct4>();
        // int.Parse needs txtPrice to hold an integer. That holds once LoadInfo has matched a row
        // and nothing else has written the label.
        infoProduct4._price = int.Parse(txtPrice.text);
		infoProduct4._priceGem = priceGem;
        infoProduct4.idProductItem = idProduct;
        infoProduct4.nameItem.text = _nameItem;

        // Three layouts follow. Pan, Coke and MachineNacho show level numbers in txt1 and txt2,
        // column 2 values for the current and next rank in txt3 and txt4, and set setNew from
        // txt4. Ingredient cases put the two column 2 values in txt1 and txt2 and set setNew from
        // txt2. Dish cases fill txt1 and txt2 and leave setNew untouched.
        switch (_type4)
        {
            case Product_Type4.Pan_Burrito:
                {
                    infoProduct4._typeName = _type4;
			txt1.text = (GameSetting.Round_Pan_Num).ToString ();
			txt2.text = (GameSetting.Round_Pan_Num + 1).ToString ();

                    // With Round_Pan_Num 1, txt1 becomes "1" and txt2 "2", txt3 gets the rank 1
                    // value, txt4 the rank 2 value, and setNew is txt4 parsed.
                    ShowInfo(idProduct, GameSetting.Round_Pan_Num, txt3);
                    ShowInfo(idProduct, (GameSetting.Round_Pan_Num + 1), txt4);
			// If no row exists for the next rank, txt4 keeps its earlier text. int.Parse then
			// reads that text, and it throws if the text is not an integer.
			infoProduct4.setNew = int.Parse (txt4.text);

                    break;
                }


            case Product_Type4.Pan_Taco:
                {
                    infoProduct4._typeName = _type4;
			txt1.text = (GameSetting.Square_Pan_Num).ToString ();
			txt2.text = (GameSetting.Square_Pan_Num + 1).ToString ();
                    ShowInfo(idProduct, GameSetting.Square_Pan_Num, txt3);
                    ShowInfo(idProduct, (GameSetting.Square_Pan_Num + 1), txt4);
			infoProduct4.setNew = int.Parse (txt4.text);
                    break;
                }

            case Product_Type4.Dish_Burrito:
                {
                    infoProduct4._typeName = _type4;
                    // Dish cases read the current and next rank values but assign no setNew, so
                    // the popup keeps whatever setNew it held before.
                    ShowInfo(idProduct, GameSetting.Dish_Bugger_Num, txt1);

                    ShowInfo(idProduct, (GameSetting.Dish_Bugger_Num + 1), txt2);

                    break;
                }


            case Product_Type4.Dish_Taco:
                {
                    infoProduct4._typeName = _type4;

                    ShowInfo(idProduct, GameSetting.Dish_Hotdog_Num, txt1);
                    ShowInfo(idProduct, (GameSetting.Dish_Hotdog_Num + 1), txt2);

                    break;
                }


            case Product_Type4.Burrito:
                {

                    infoProduct4._typeName = _type4;
                    // Level 0 has no rank-0 lookup, so txt1 shows "0". For example, R4_BurritoUp 0
                    // gives txt1 "0", txt2 the rank 1 value, and setNew that value parsed.
                    if (GameSetting.R4_BurritoUp > 0)
                    {
                        ShowInfo(idProduct, GameSetting.R4_BurritoUp, txt1);
                    }
                    else
                    {
                        txt1.text = "0";
                    }
                    ShowInfo(idProduct, (GameSetting.R4_BurritoUp + 1), txt2);
                    infoProduct4.setNew = int.Parse(txt2.text);

                    break;
                }

            case Product_Type4.Taco:
                {
                    infoProduct4._typeName = _type4;
			if (GameSetting.R4_TacoUp > 0)
			{
				ShowInfo (idProduct, GameSetting.R4_TacoUp, txt1);
			}
			else
			{
				txt1.text = "0";
			}
			ShowInfo(idProduct, (GameSetting.R4_TacoUp + 1), txt2);
                    infoProduct4.setNew = int.Parse(txt2.text);

                    break;
                }

            case Product_Type4.Meat:
                {
                    infoProduct4._typeName = _type4;
			if (GameSetting.R4_Meat2Up > 0)
			{
				ShowInfo (idProduct, GameSetting.R4_Meat2Up, txt1);
			}
			else
			{
				txt1.text = "0";
			}
			ShowInfo(idProduct, (GameSetting.R4_Meat2Up + 1), txt2);
                    infoProduct4.setNew = int.Parse(txt2.text);
                    break;
                }


            case Product_Type4.Cheese:
                {
                    infoProduct4._typeName = _type4;
			if (GameSetting.R4_Cheese2Up > 0)
			{
				ShowInfo (idProduct, GameSetting.R4_Cheese2Up, txt1);
			}
			else
			{
				txt1.text = "0";
			}
			ShowInfo (idProduct, (GameSetting.R4_Cheese2Up + 1), txt2);
                    infoProduct4.setNew = int.Parse(txt2.text);


                    break;
                }
            case Product_Type4.Guacaole:
                {

                    infoProduct4._typeName = _type4;
			if (GameSetting.R4_GuacaoleUp > 0)
			{
				ShowInfo (idProduct, GameSetting.R4_GuacaoleUp, txt1);
			}
			else
			{
				txt1.text = "0";
			}
			ShowInfo(idProduct, (GameSetting.R4_GuacaoleUp + 1), txt2);
                    infoProduct4.setNew = int.Parse(txt2.text);
                    break;
                }



            case Product_Type4.Chilli:
                {
                    infoProduct4._typeName = _type4;
			if (GameSetting.R4_ChilliUp > 0)
			{
				ShowInfo (idProduct, GameSetting.R4_ChilliUp, txt1);
			}
			else
			{
				txt1.text = "0";
			}
			ShowInfo(idProduct, (GameSetting.R4_ChilliUp + 1), txt2);
                    infoProduct4.setNew = int.Parse(txt2.text);

                    break;
                }

            case Product_Type4.Coke:
                {
                    infoProduct4._typeName = _type4;
                    // Coke uses the pan layout: level numbers in txt1 and txt2, and rank values in
                    // txt3 and txt4.
                    txt1.text = GameSetting.CokeUp.ToString();
                    txt2.text = (GameSetting.CokeUp + 1).ToString();
                    ShowInfo(idProduct, GameSetting.CokeUp, txt3);
                    ShowInfo(idProduct, (GameSetting.CokeUp + 1), txt4);
                    infoProduct4.setNew = int.Parse(txt4.text);

                    break;
                }
            case Product_Type4.Soda:
                {
                    infoProduct4._typeName = _type4;

			if (GameSetting.R4_Soda2Up > 0)
			{
				ShowInfo (idProduct, GameSetting.R4_Soda2Up, txt1);
			}
			else
			{
				txt1.text = "0";
			}
			ShowInfo(idProduct, (GameSetting.R4_Soda2Up + 1), txt2);
                    infoProduct4.setNew = int.Parse(txt2.text);
                    break;
                }
            case Product_Type4.Yorgurt:
                {
                    infoProduct4._typeName = _type4;

			if (GameSetting.R4_YorgurtUp > 0)
			{
				ShowInfo (idProduct, GameSetting.R4_YorgurtUp, txt1);
			}
			else
			{
				txt1.text = "0";
			}
			ShowInfo(idProduct, (GameSetting.R4_YorgurtUp + 1), txt2);
                    infoProduct4.setNew = int.Parse(txt2.text);
                    break;
                }
            case Product_Type4.Salad:
                {
                    infoProduct4._typeName = _type4;
			if (GameSetting.R4_SaladUp > 0)
			{
				ShowInfo (idProduct, GameSetting.R4_SaladUp, txt1);
			}
			else
			{
				txt1.text = "0";
			}
			ShowInfo(idProduct, (GameSetting.R4_SaladUp + 1), txt2);
                    infoProduct4.setNew = int.Parse(txt2.text);
                    break;
                }
            case Product_Type4.MachineNacho:
                {
                    infoProduct4._typeName = _type4;
                    // MachineNacho also uses the pan layout, with setNew parsed from txt4.
                    txt1.text = GameSetting.R4_MachineNachoUp.ToString();
                    txt2.text = (GameSetting.R4_MachineNachoUp + 1).ToString();
                    ShowInfo(idProduct, GameSetting.R4_MachineNachoUp, txt3);
                    ShowInfo(idProduct, (GameSetting.R4_MachineNachoUp + 1), txt4);
                    infoProduct4.setNew = int.Parse(txt4.text);

                    break;
                }

            case Product_Type4.Nacho:
                {
                    infoProduct4._typeName = _type4;
			if (GameSetting.R4_NachoUp > 0)
			{
				ShowInfo (idProduct, GameSetting.R4_NachoUp, txt1);
			}
			else
			{
				txt1.text = "0";
			}
			ShowInfo(idProduct, (GameSetting.R4_NachoUp + 1), txt2);
                    infoProduct4.setNew = int.Parse(txt2.text);


                    break;
                }


        }
    }

    /// <summary>
    /// Re-runs the OnEnable refresh without toggling the object, for example after a purchase
    /// changes the stored level. It updates the level objects, price displays and lock state.
    /// </summary>
    public void updateState()
    {
        OnEnable();
    }

    #endregion

    /// <summary>
    /// Follows the same gates as OnPointerDown and fills the same popup.
    /// </summary>
    public void ClickItem()
    {
        // Same lock gate as OnPointerDown: an active iconLock ends the call.
        if (iconLock.activeInHierarchy)
        {
            return;
        }
        // Same sixth-child gate as OnPointerDown; this transform needs at least six children.
        if (transform.GetChild(5).gameObject.activeInHierarchy)
        {
            return;
        }
        SoundManager.instance.SoundButtonClick();
        popupInfo.SetActive(true);
        infoProduct4 = popupInfo.GetComponent<SetInfoProduct4>();
        // As in OnPointerDown, the coin price comes from parsing txtPrice and the gem price from
        // the field, so both depend on the last LoadInfo.
        infoProduct4._price = int.Parse(txtPrice.text);
        infoProduct4._priceGem = priceGem;
        infoProduct4.idProductItem = idProduct;
        infoProduct4.nameItem.text = _nameItem;

        // This switch matches OnPointerDown case for case, so a change to one layout needs the
        // same change in the other to keep the two entry points alike.
        switch (_type4)
        {
            case Product_Type4.Pan_Burrito:
                {
                    infoProduct4._typeName = _type4;
                    txt1.text = GameSetting.Round_Pan_Num.ToString();
                    txt2.text = (GameSetting.Round_Pan_Num + 1).ToString();

                    // Current-rank value into txt3 and next-rank value into txt4. setNew is parsed
                    // from txt4.
                    ShowInfo(idProduct, GameSetting.Round_Pan_Num, txt3);
                    ShowInfo(idProduct, (GameSetting.Round_Pan_Num + 1), txt4);
                    infoProduct4.setNew = int.Parse(txt4.text);

                    break;
                }


            case Product_Type4.Pan_Taco:
                {
                    infoProduct4._typeName = _type4;
                    txt1.text = GameSetting.Square_Pan_Num.ToString();
                    txt2.text = (GameSetting.Square_Pan_Num + 1).ToString();
                    ShowInfo(idProduct, GameSetting.Square_Pan_Num, txt3);
                    ShowInfo(idProduct, (GameSetting.Square_Pan_Num + 1), txt4);
                    infoProduct4.setNew = int.Parse(txt4.text);
                    break;
                }

            case Product_Type4.Dish_Burrito:
                {
                    infoProduct4._typeName = _type4;
                    // Dish layout: two rank values and no setNew.
                    ShowInfo(idProduct, GameSetting.Dish_Bugger_Num, txt1);

                    ShowInfo(idProduct, (GameSetting.Dish_Bugger_Num + 1), txt2);

                    break;
                }


            case Product_Type4.Dish_Taco:
                {
                    infoProduct4._typeName = _type4;

                    ShowInfo(idProduct, GameSetting.Dish_Hotdog_Num, txt1);
                    ShowInfo(idProduct, (GameSetting.Dish_Hotdog_Num + 1), txt2);

                    break;
                }


            case Product_Type4.Burrito:
                {

                    infoProduct4._typeName = _type4;
                    // Level 0 shows "0" without a query. The next rank's value in txt2 becomes
                    // setNew.
                    if (GameSetting.R4_BurritoUp > 0)
                    {
                        ShowInfo(idProduct, GameSetting.R4_BurritoUp, txt1);
                    }
                    else
                    {
                        txt1.text = "0";
                    }
                    ShowInfo(idProduct, (GameSetting.R4_BurritoUp + 1), txt2);
                    infoProduct4.setNew = int.Parse(txt2.text);

                    break;
                }

            case Product_Type4.Taco:
                {

                    infoProduct4._typeName = _type4;

                    if (GameSetting.R4_TacoUp > 0)
                    {
                        ShowInfo(idProduct, GameSetting.R4_TacoUp, txt1);
                    }
                    else
                    {
                        txt1.text = "0";
                    }
                    ShowInfo(idProduct, (GameSetting.R4_TacoUp + 1), txt2);
                    infoProduct4.setNew = int.Parse(txt2.text);

                    break;
                }

            case Product_Type4.Meat:
                {

                    infoProduct4._typeName = _type4;

                    if (GameSetting.R4_Meat2Up > 0)
                    {
                        ShowInfo(idProduct, GameSetting.R4_Meat2Up, txt1);
                    }
                    else
                    {
                        txt1.text = "0";
                    }
                    ShowInfo(idProduct, (GameSetting.R4_Meat2Up + 1), txt2);
                    infoProduct4.setNew = int.Parse(txt2.text);
                    break;
                }


            case Product_Type4.Cheese:
                {

                    infoProduct4._typeName = _type4;

                    if (GameSetting.R4_Cheese2Up > 0)
                    {
                        ShowInfo(idProduct, GameSetting.R4_Cheese2Up, txt1);
                    }
                    else
                    {
                        txt1.text = "0";
                    }		
                    ShowInfo(idProduct, (GameSetting.R4_Cheese2Up + 1), txt2);
                    infoProduct4.setNew = int.Parse(txt2.text);
                    break;
                }
            case Product_Type4.Guacaole:
                {

                    infoProduct4._typeName = _type4;

                    if (GameSetting.R4_GuacaoleUp > 0)
                    {
                        ShowInfo(idProduct, GameSetting.R4_GuacaoleUp, txt1);
                    }
                    else
                    {
                        txt1.text = "0";
                    }			
                    ShowInfo(idProduct, (GameSetting.R4_GuacaoleUp + 1), txt2);
                    infoProduct4.setNew = int.Parse(txt2.text);
                    break;
                }



            case Product_Type4.Chilli:
                {
                    infoProduct4._typeName = _type4;

                    if (GameSetting.R4_ChilliUp > 0)
                    {
                        ShowInfo(idProduct, GameSetting.R4_ChilliUp, txt1);
                    }
                    else
                    {
                        txt1.text = "0";
                    }
                    ShowInfo(idProduct, (GameSetting.R4_ChilliUp + 1), txt2);
                    infoProduct4.setNew = int.Parse(txt2.text);

                    break;
                }

            case Product_Type4.Coke:
                {
                    infoProduct4._typeName = _type4;
                    // Pan layout for Coke, as in OnPointerDown.
                    txt1.text = GameSetting.CokeUp.ToString();
                    txt2.text = (GameSetting.CokeUp + 1).ToString();
                    ShowInfo(idProduct, GameSetting.CokeUp, txt3);
                    ShowInfo(idProduct, (GameSetting.CokeUp + 1), txt4);
                    infoProduct4.setNew = int.Parse(txt4.text);

                    break;
                }
            case Product_Type4.Soda:
                {
                    infoProduct4._typeName = _type4;

                    if (GameSetting.R4_Soda2Up > 0)
                    {
                        ShowInfo(idProduct, GameSetting.R4_Soda2Up, txt1);
                    }
                    else
                    {
                        txt1.text = "0";
                    }
                    ShowInfo(idProduct, (GameSetting.R4_Soda2Up + 1), txt2);
                    infoProduct4.setNew = int.Parse(txt2.text);
                    break;
                }
            case Product_Type4.Yorgurt:
                {
                    infoProduct4._typeName = _type4;

                    if (GameSetting.R4_YorgurtUp > 0)
                    {
                        ShowInfo(idProduct, GameSetting.R4_YorgurtUp, txt1);
                    }
                    else
                    {
                        txt1.text = "0";
                    }
                    ShowInfo(idProduct, (GameSetting.R4_YorgurtUp + 1), txt2);
                    infoProduct4.setNew = int.Parse(txt2.text);
                    break;
                }
            case Product_Type4.Salad:
                {
                    infoProduct4._typeName = _type4;
                    if (GameSetting.R4_SaladUp > 0)
                    {
                        ShowInfo(idProduct, GameSetting.R4_SaladUp, txt1);
                    }
                    else
                    {
                        txt1.text = "0";
                    }
                    ShowInfo(idProduct, (GameSetting.R4_SaladUp + 1), txt2);
                    infoProduct4.setNew = int.Parse(txt2.text);
                    break;
                }
            case Product_Type4.MachineNacho:
                {
                    infoProduct4._typeName = _type4;
                    // Pan layout for MachineNacho, as in OnPointerDown.
                    txt1.text = GameSetting.R4_MachineNachoUp.ToString();
                    txt2.text = (GameSetting.R4_MachineNachoUp + 1).ToString();
                    ShowInfo(idProduct, GameSetting.R4_MachineNachoUp, txt3);
                    ShowInfo(idProduct, (GameSetting.R4_MachineNachoUp + 1), txt4);
                    infoProduct4.setNew = int.Parse(txt4.text);

                    break;
                }

            case Product_Type4.Nacho:
                {
                    infoProduct4._typeName = _type4;

                    if (GameSetting.R4_NachoUp > 0)
                    {
                        ShowInfo(idProduct, GameSetting.R4_NachoUp, txt1);
                    }
                    else
                    {
                        txt1.text = "0";
                    }
                    ShowInfo(idProduct, (GameSetting.R4_NachoUp + 1), txt2);
                    infoProduct4.setNew = int.Parse(txt2.text);


                    break;
                }


        }
    }

    /// <summary>
    /// Runs the same rank query as LoadInfo but writes only column 2 of the matched row, as text,
    /// into the given label. No match leaves the label unchanged. Several matches leave the last
    /// one's value. The label's text is what the press handlers later parse for setNew.
    /// </summary>
    protected void ShowInfo(int id, int index, Text txt)
    {
        ConnectDB();
		string select = "select * from UpgradeRestaurant4 where IdProduct=@id and Rank=@rank";
        _cmd = new SqliteCommand(select, _conn);
        _cmd.Parameters.AddWithValue("@id", id.ToString());
        _cmd.Parameters.AddWithValue("@rank", index.ToString());
        _reader = _cmd.ExecuteReader();
        while (_reader.Read())
        {
			// Column 2 is read as an integer and turned into decimal text, so the text can be
			// parsed back with int.Parse.
			txt.text = _reader.GetInt32(2).ToString();

        }
        // Closed in the same order as in LoadInfo, so each ShowInfo call owns its connection from
        // open to close.
        _reader.Close();
        _cmd.Dispose();
        _conn.Close();
    }
}
