/*
 * Builds the application's product catalogue from the local SQLite data and pushes derived lookup
 * data into shared view-model singletons. getProducts first has AnalyseAgbHlavni fill dictionaries
 * of preparations, master cards, active substances and support items. It then merges the rows of
 * getVyrobky into the preparations and assigns filter bit indices to active substances. Finally it
 * turns each row of GetProducts into either a reward or a VM_eis_product carrying category and
 * filter bits, prices, a shared description id and sales predictions. Much of its output is side
 * effects on DI.DI.VM_APP, the support and rewards view models and the image download queue, so
 * those singletons must exist before the call. The remaining helpers parse comma lists, cut
 * identifiers at a dot, draw random decimals, copy the public database into memory and load images
 * from the cached files table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;
using Microsoft.Data.Sqlite;
using OS_LandaTor_Dalteto.G;
using System.Collections;
using System.IO;
using System.Windows.Media.Imaging;
using System.Windows;
using System.Data;
using rentanix.G;
using System.Collections.ObjectModel;
using EvraDor.DI;
using EvraDor.HUB;
using EvraDor.Models;
using static EvraDor.Synchronizator.Classes.SE;
using EvraDor.Synchronizator.Models;
using System.Threading;
using EvraDor.E;
using EvraDor.G;
using EvraDor.ViewModels;
using EvraDor.ViewModels.Controls.SupportList;
using static EvraDor.G.U;
using static rentanix.G.HG;
using DI = EvraDor.DI;

namespace OS_LandaTor_Dalteto.Synchronizator.Classes
{
    public static partial class DB
    {
        /// <summary>
        /// Returns the products of the current warehouse sorted by name. The four dictionaries are
        /// keyed by the product id read from itcnObjProd_IdProd: category bits, filter bits, prices
        /// and a pipe-delimited sales statistics string. BitArrays found in the first two are
        /// modified in place, so callers see the flags added here in their own dictionaries.
        /// </summary>
        public static ObservableCollection<VM_eis_product> getProducts(DBType dbType, Dictionary<int, BitArray> ProdToCatBtiArray, Dictionary<int, BitArray> Statuses, Dictionary<int, ProductPrices> prices, Dictionary<int, string> StatistikyProdeje)
        {
            // Maps the MD5 of a description text to a running id starting at 1, so identical
            // descriptions are registered in VM_APP once and shared by id.
            Dictionary<string, int> DescriptionPairs = new Dictionary<string, int>();
            int DescriptionId = 0;

            // PripravkyData is keyed by preparation name and KmenovkyData by the code found in the
            // first part of C_as_KMENOVA_KARTA_AND_PRIPRAVEK. UcinneLatkyTNO maps a substance key
            // to its display name and must hold every key later read when the substance
            // description is built.
            Dictionary<string, OSAPP_ABO_Pripravek> PripravkyData = new Dictionary<string, OSAPP_ABO_Pripravek>();
            Dictionary<string, OSAPP_ABO_KmenovaKarta> KmenovkyData = new Dictionary<string, OSAPP_ABO_KmenovaKarta>();
            Dictionary<string, string> UcinneLatkyTNO = new Dictionary<string, string>();
            Dictionary<string, string> UcinneLatkyEvidencni = new Dictionary<string, string>();

            List<VM_SupportItem> items_media = new List<VM_SupportItem>();
            List<VM_SupportItem> items_obchod = new List<VM_SupportItem>();

            // Fills all six collections passed in; everything below reads them, so this call has
            // to come first.
            AnalyseAgbHlavni(dbType, PripravkyData, KmenovkyData, UcinneLatkyEvidencni, UcinneLatkyTNO, items_media, items_obchod);

            // Higher Order values come first in both support lists.
            var items_media_sorted = items_media.OrderByDescending(o => o.Order).ToList();
            var items_obchod_sorted = items_obchod.OrderByDescending(o => o.Order).ToList();
            ObservableCollection<VM_SupportItem> items_media_observable = new ObservableCollection<VM_SupportItem>(items_media_sorted);
            ObservableCollection<VM_SupportItem> items_obchod_observable = new ObservableCollection<VM_SupportItem>(items_obchod_sorted);


            // Replaces the support lists on the singleton with new instances rather than editing
            // the existing ones.
            DI.DI.VM_APP_Support_SINGLETON.Obchod = new VM_SupportList 
            { 
                Items = items_obchod_observable
            };

            DI.DI.VM_APP_Support_SINGLETON.Media = new VM_SupportList 
            { 
                Items = items_media_observable
            };


            // The loop below merges product rows into PripravkyData and collects OdberatelHBO
            // codes into catKodove.
            DataTable data_vyrobky = getVyrobky(dbType);
            Dictionary<string, string> catKodove = new Dictionary<string, string>();
            for (int i = 0; i < data_vyrobky.Rows.Count; i++)
            {
                string baleni = data_vyrobky.Rows[i]["baleni"].ToString().Trim();
                string popis = data_vyrobky.Rows[i]["popis"].ToString().Trim();
                string pripravek = data_vyrobky.Rows[i]["pripravek"].ToString().Trim();
                string typvyrobku = data_vyrobky.Rows[i]["typvyrobku"].ToString().Trim();
                string kody = data_vyrobky.Rows[i]["kody"].ToString().Trim();
                string OdberatelHBO = data_vyrobky.Rows[i]["OdberatelHBO"].ToString().Trim();

                // An unknown preparation name gets ID = current count + 1, taken before Add, so
                // with 4 entries the new one gets 5 and ids follow first-seen order.
                if (PripravkyData.ContainsKey(pripravek) == false)
                {
                    OSAPP_ABO_Pripravek novyPripravek = new OSAPP_ABO_Pripravek();
                    novyPripravek.ID = PripravkyData.Count() + 1;
                    novyPripravek.agb_vyrobky__Pripravek = pripravek;
                    PripravkyData.Add(pripravek, novyPripravek);
                }
                // Runs for every row, so when several rows share a preparation name the packaging,
                // description, codes and type of the last row win.
                PripravkyData[pripravek].agb_vyrobky__Baleni = baleni;
                PripravkyData[pripravek].agb_vyrobky__Popis = popis;
                PripravkyData[pripravek].agb_vyrobky__Kody = kody;
                PripravkyData[pripravek].agb_vyrobky__TypVyrobku = typvyrobku;

                // catKodove keeps the first preparation seen for each non-empty OdberatelHBO code;
                // later rows with the same code are ignored. It is used below to fill a missing
                // preparation name of a product whose master card code matches.
                if (OdberatelHBO.Trim().Length > 0)
                {
                    if (catKodove.ContainsKey(OdberatelHBO) == false)
                    {
                        catKodove.Add(OdberatelHBO, pripravek);
                    }
                }
            }

            // Registers gallery image paths only for master cards that have at least one image.
            foreach (var kvp in KmenovkyData)
            {
                var kk = kvp.Value;
                if (kk.KmenovaKarta_Obrazky.Count > 0)
                {
                    DI.DI.VM_APP.ADD_GalleryImagePath(kk.ID, kk.KmenovaKarta_Obrazky);
                }
            }

            // ind is the next free filter bit index for the substance blocks below.
            int ind;
                {
                List<KeyValuePair<string, string>> pairs = UcinneLatkyTNO.ToList();
                Dictionary<string, int> tno_index_map = new Dictionary<string, int>();
                Dictionary<int, string> tno_index_inverse_map = new Dictionary<int, string>();

                // Sorted by display name with culture-sensitive string comparison, so the filter
                // items appear alphabetically.
                pairs.Sort(delegate (KeyValuePair<string, string> pair1,
                KeyValuePair<string, string> pair2)
                {
                    return pair1.Value.CompareTo(pair2.Value);
                });

                // The first 12 bits from UseFlagStartingIndex hold the months of use set further
                // down, so substance bits start right after them.
                ind = EvraDor.G.U.UseFlagStartingIndex + 12;
                VM_ParametrValueList_Control vm_list = new VM_ParametrValueList_Control 
                    {
                            Columns = 6,
                            Rows = new List<VM_ParametrValueList_Row>(),
                    };
                VM_ParametrValueList_Row vm_row = new VM_ParametrValueList_Row 
                        { 
                            Items = new List<VM_ParametrValueList_Item>()
                        };
                // iItemsInRow starts at 6 so the first pass opens a new row, and a new row starts
                // every 6 items after that. For 14 substances this gives rows of 6, 6 and 2, using
                // bits UseFlagStartingIndex+12 through +25.
                int iItemsInRow = 6; for (int i = 0; i < pairs.Count(); i++)
                {
                    if ((iItemsInRow % 6) == 0)
                    {
                        vm_row = new VM_ParametrValueList_Row
                        {
                            Items = new List<VM_ParametrValueList_Item>()
                        };
                        vm_list.Rows.Add(vm_row);
                    }
                    // Each item carries its filter bit in FilterFit and the substance display name
                    // as Name.
                    VM_ParametrValueList_Item vm_item = new VM_ParametrValueList_Item
                    {
                        FilterFit = ind,
                        Name = pairs.ElementAt(i).Value
                    };
                    // Both maps use the substance key, not the display name, so a set bit can be
                    // translated back to its key through Paramter_UcinnaLatka_BIT_2_NAME.
                    tno_index_map[pairs.ElementAt(i).Key] = ind;
                    tno_index_inverse_map[ind] = pairs.ElementAt(i).Key;
                    ind++;

                    vm_row.Items.Add(vm_item);

                    iItemsInRow++;
                }

                DI.DI.VM_APP.Parameter_UcinnaLatka = vm_list;
                DI.DI.VM_APP.Paramter_UcinnaLatka_BIT_2_NAME = tno_index_inverse_map;
            }

            {

                // Same alphabetical ordering by display name, applied to UcinneLatkyEvidencni.
                List<KeyValuePair<string, string>> pairs = UcinneLatkyEvidencni.ToList();
                pairs.Sort(delegate (KeyValuePair<string, string> pair1,
                KeyValuePair<string, string> pair2)
                {
                    return pair1.Value.CompareTo(pair2.Value);
                });

                VM_ParametrValueList_Control vm_list = new VM_ParametrValueList_Control
                {
                    Columns = 6,
                    Rows = new List<VM_ParametrValueList_Row>(),
                };
                VM_ParametrValueList_Row vm_row = new VM_ParametrValueList_Row
                {
                    Items = new List<VM_ParametrValueList_Item>()
                };
                int iItemsInRow = 6; for (int i = 0; i < pairs.Count(); i++)
                {
                    if ((iItemsInRow - 6) == 0)
                    {
                        vm_row = new VM_ParametrValueList_Row
                        {
                            Items = new List<VM_ParametrValueList_Item>()
                        };
                    }
                    VM_ParametrValueList_Item vm_item = new VM_ParametrValueList_Item
                    {
                        FilterFit = ind,
                        Name = pairs.ElementAt(i).Value
                    };


                    vm_row.Items.Add(vm_item);

                    iItemsInRow++;
                }
            }

            // Each row of GetProducts is either a reward (C_eis_product_type 1) or a saleable
            // product.
            DataTable data_products = GetProducts(dbType);
            ObservableCollection<VM_eis_product> retOC = new ObservableCollection<VM_eis_product>();


            // Blocks the calling thread, polling every 5 ms, until the view-model locator exposes
            // VM_Rewards; nothing limits iWaitCount, so the wait lasts until the property is set.
            VM_APP_Rewards vmRewards = EvraDor.ViewModelLocator.Instance.VM_Rewards;
            int iWaitCount = 0;
            while (Equals(vmRewards, null))
            {
                iWaitCount++;
                vmRewards = EvraDor.ViewModelLocator.Instance.VM_Rewards;
                Thread.Sleep(5);
            }
            {
                int iOdmeny = 0;
                List<VM_Reward> rewards = new List<VM_Reward>();
                for (int i = 0; i < data_products.Rows.Count; i++)
                {
                    // Only rows for warehouse 0 or the current Warehouse_ID are processed; rows
                    // for any other warehouse are skipped entirely, rewards included.
                    int actWH = System.Convert.ToInt32(data_products.Rows[i][C_as_eis_warehouseid]);
                    if ((actWH == 0) || (actWH == DI.DI.VM_APP.Warehouse_ID))
                    {
                        int eis_productid_osapp; int vm_eis_product_ks_v_kartone; string vm_eis_product_expirace;
                        DateTime vm_eis_product_expirace_DT; bool vm_eis_product_dopravazdarma;

                        bool vm_eis_product_vyprodej;

                        bool free_shipping_prediction;
                        bool limited_amount_prediction;
                        bool vm_eis_product_voucher;

                        string vm_eis_product_ExtId; string vm_eis_product_ExtId_Short;
                        string vm_eis_product_description;

                        string vm_eis_product_image_filepath; bool vm_eis_product_image_downloading;
                        string vm_eis_product_image_id;
                        int vm_eis_product_VatCodeId;

                        string vm_eis_product_ean;


                        // Type 1 rows become VM_Reward entries collected in rewards; every other
                        // type goes through the product branch.
                        if (System.Convert.ToInt32(data_products.Rows[i][C_eis_product_type]) == 1)
                        {
                            iOdmeny++;
                            /* ODMEŇA */

                            string vm_eis_product_image_rew_filepath; bool vm_eis_product_image_rew_downloading;
                            string vm_eis_product_image_rew_id = data_products.Rows[i][C_as_image].ToString();
                            string vm_eis_product_name = (string)data_products.Rows[i][itcnObjProd_Nazev];
                            string vm_eis_product_extid = data_products.Rows[i][C_eis_proudct_ExtId].ToString();
                            string vm_eis_product_popis = (string) data_products.Rows[i][dbcnProd_Popis];

                            decimal vm_eis_product_priceDPC = Read_DECIMAL_from_STRING_SQLITE(data_products.Rows[i][itcnObjProd_DPC]);

                            // Resolves the local image path for the reward image id and whether a
                            // download for it is already running.
                            DATA_ID_TO_FilePath(ObjectType.Reward, vm_eis_product_image_rew_id, out vm_eis_product_image_rew_downloading, out vm_eis_product_image_rew_filepath);
                            VM_Reward vm_reward = new VM_Reward
                            {
                                Popis = vm_eis_product_popis,
                                Nazev = vm_eis_product_name,
                                Text = "NEJAKY TEST",
                                ImagePath = vm_eis_product_image_rew_filepath,
                                Price = vm_eis_product_priceDPC,
                                EXTID_Product = vm_eis_product_extid,
                            };

                            rewards.Add(vm_reward);

                            // A download is queued only when none is running and the image id is
                            // non-empty; the reward object is passed so the downloader can attach
                            // the image to it.
                            if (vm_eis_product_image_rew_downloading == false)
                            {
                                bool vm_eis_product_image_rew_exists = true;
                                if ((Equals(vm_eis_product_image_rew_id, null))) { vm_eis_product_image_rew_exists = false; }
                                if (vm_eis_product_image_rew_id.Length == 0) { vm_eis_product_image_rew_exists = false; }
                                if (vm_eis_product_image_rew_exists)
                                {
                                    HUB.APP_DOWNLOADER.AddRequest(vm_eis_product_image_rew_id, ObjectType.Reward, vm_reward);
                                }
                            }
                        }
                        else
                        {
                            eis_productid_osapp = System.Convert.ToInt32(data_products.Rows[i][itcnObjProd_IdProd]);
                            vm_eis_product_ks_v_kartone = System.Convert.ToInt32(data_products.Rows[i][itcnObjProd_KsVKartonu]);

                            vm_eis_product_expirace = data_products.Rows[i][C_as_expirace_nadmer_predzasobeni].ToString();
                            // Defaults before parsing: no expiration (DateTime.MinValue), free
                            // shipping on and no limited amount.
                            vm_eis_product_expirace_DT = DateTime.MinValue;
                            vm_eis_product_dopravazdarma = true;
                            // Clearance is on only when the cell text is exactly "1".
                            vm_eis_product_vyprodej = (data_products.Rows[i][C_as_Vyprodej].ToString() == "1" ? true : false);


                            limited_amount_prediction = false;
                            free_shipping_prediction = true;
                            vm_eis_product_voucher = false;


                            // The expiration cell is pipe-delimited and its layout depends on the
                            // warehouse code. For KES the date is field 0, the free shipping flag
                            // field 2 and the limited amount flag field 4; for RPS they are fields
                            // 1, 3 and 4. Flag fields have the form key:value, so under KES the
                            // text d|x|a:0|y|b:1 turns free shipping off and limited amount on.
                            // Any other warehouse code keeps the defaults.
                            if (!Equals(vm_eis_product_expirace, null) && vm_eis_product_expirace.Length > 0)
                            {
                                var roz = vm_eis_product_expirace.Split('|');

                                if (DI.DI.VM_APP.Warehouse_Kod == "KES")
                                {
                                    // Each field is read only when the split produced enough
                                    // parts, so a short string leaves the matching default
                                    // untouched.
                                    if (roz.Count() > 0)
                                    {
                                        vm_eis_product_expirace_DT = OS_LandaTor_Dalteto.G.GU.string_brarovel__2__DateTime(roz[0]);
                                    }

                                    if (roz.Count() > 2)
                                    {
                                        var rozDopravaZdarma = roz[2].Split(':');
                                        if (rozDopravaZdarma.Count() > 1)
                                        {
                                            if (rozDopravaZdarma[1].Trim() == "0")
                                            {
                                                vm_eis_product_dopravazdarma = false;
                                            }
                                        }
                                    }

                                    if (roz.Count() > 4)
                                    {
                                        var rozLimitedAmount = roz[4].Split(':');
                                        if (rozLimitedAmount.Count() > 1)
                                        {
                                            if (rozLimitedAmount[1].Trim() == "1")
                                            {
                                                limited_amount_prediction = true;
                                            }
                                        }
                                    }
                                    
                                }
                                else if (DI.DI.VM_APP.Warehouse_Kod == "RPS")
                                {
                                    if (roz.Count() > 1)
                                    {
                                        vm_eis_product_expirace_DT = OS_LandaTor_Dalteto.G.GU.string_brarovel__2__DateTime(roz[1]);
                                    }

                                    if (roz.Count() > 3)
                                    {
                                        var rozDopravaZdarma = roz[3].Split(':');
                                        if (rozDopravaZdarma.Count() > 1)
                                        {
                                            if (rozDopravaZdarma[1].Trim() == "0")
                                            {
                                                vm_eis_product_dopravazdarma = false;
                                            }
                                        }
                                    }

                                    if (roz.Count() > 4)
                                    {
                                        var rozLimitedAmount = roz[4].Split(':');
                                        if (rozLimitedAmount.Count() > 1)
                                        {
                                            if (rozLimitedAmount[1].Trim() == "1")
                                            {
                                                limited_amount_prediction = true;
                                            }
                                        }
                                    }
                                }
                                

                            }



                            string vm_eis_product_vouchernr = (string)data_products.Rows[i][itcnObjProd_Kod];

                            vm_eis_product_ExtId = data_products.Rows[i][C_eis_proudct_ExtId].ToString();
                            vm_eis_product_ExtId_Short = GetUntilDot(vm_eis_product_ExtId);


                            vm_eis_product_description = data_products.Rows[i][dbcnProd_Popis].ToString();
                            vm_eis_product_image_id = data_products.Rows[i][C_as_image].ToString();
                            vm_eis_product_image_filepath = "";
                            DATA_ID_TO_FilePath(ObjectType.Product, vm_eis_product_image_id, out vm_eis_product_image_downloading, out vm_eis_product_image_filepath);


                            vm_eis_product_VatCodeId = System.Convert.ToInt32(data_products.Rows[i][dbcnProd_IdDPH]);


                            vm_eis_product_ean = data_products.Rows[i][C_as_ean].ToString();
                            // The cell must contain at least one '|': part 0 is the master card
                            // code and part 1 the short preparation name; without a separator,
                            // reading part 1 throws IndexOutOfRangeException.
                            string[] saKmenovaKartaAPripravek = data_products.Rows[i][C_as_KMENOVA_KARTA_AND_PRIPRAVEK].ToString().Split('|');

                            string vm_eis_product_abo_kmenovakarta_eiskod = saKmenovaKartaAPripravek[0];
                            string vm_eis_product_abo_pripravek_zkraceny_nazev = saKmenovaKartaAPripravek[1];

                            int vm_eis_product_landator_web_id = System.Convert.ToInt32(data_products.Rows[i][C_as_LandatorWebID]);

                            // When the product has no preparation name but its master card code
                            // appears as an OdberatelHBO code, the preparation recorded for that
                            // code is used; a non-empty name that differs is kept as it is.
                            if (catKodove.ContainsKey(vm_eis_product_abo_kmenovakarta_eiskod))
                            {
                                if (catKodove[vm_eis_product_abo_kmenovakarta_eiskod] != vm_eis_product_abo_pripravek_zkraceny_nazev)
                                {
                                    if (vm_eis_product_abo_pripravek_zkraceny_nazev == "")
                                    {
                                        vm_eis_product_abo_pripravek_zkraceny_nazev = catKodove[vm_eis_product_abo_kmenovakarta_eiskod];
                                    }
                                }
                            }


                            // Second warehouse check on the same column, read as long; only rows
                            // passing both checks become products in the result.
                            long wh_id_search = System.Convert.ToInt64(data_products.Rows[i][C_as_eis_warehouseid]);

                            if ((wh_id_search <= 0) || (wh_id_search == (long)DI.DI.VM_APP.Warehouse_ID))
                            {

                                string vm_eis_product_pouziti = data_products.Rows[i][C_as_Pouziti].ToString();

                                decimal vm_eis_product_current_price = System.Convert.ToDecimal(0);
                                decimal vm_eis_product_current_actionprice = System.Convert.ToDecimal(0);
                                decimal vm_eis_product_points = System.Convert.ToDecimal(0);
                                
                                decimal vm_eis_product_priceDPC = Read_DECIMAL_from_STRING_SQLITE(data_products.Rows[i][itcnObjProd_DPC]);

                                decimal vm_eis_product_current_price_P1 = System.Convert.ToDecimal(0);
                                decimal vm_eis_product_current_price_P2 = System.Convert.ToDecimal(0);

                                // Products without a prices entry keep zero for every price and
                                // for points.
                                if (prices.ContainsKey(eis_productid_osapp))
                                {
                                    vm_eis_product_current_price = prices[eis_productid_osapp].MyPrice;
                                    vm_eis_product_current_actionprice = prices[eis_productid_osapp].ActionPrice;
                                    vm_eis_product_points = prices[eis_productid_osapp].PointsReward;

                                    vm_eis_product_current_price_P1 = prices[eis_productid_osapp].PredzasobeniPriceP1;
                                    vm_eis_product_current_price_P2 = prices[eis_productid_osapp].PredzasobeniPriceP2;

                                }
                                // A zero action price falls back to the regular price, so MyPrice
                                // 120 with ActionPrice 0 gives Price 120 and PriceNoDiscount 120.
                                if (vm_eis_product_current_actionprice == decimal.Zero)
                                {
                                    vm_eis_product_current_actionprice = vm_eis_product_current_price;
                                }


                                // Only the first product with a given description text registers
                                // it through AddDescriptionID; later products with the same text
                                // reuse its id.
                                string description_md5 = StringToMD5(vm_eis_product_description);
                                int eis_product_DescriptionID = 0;
                                if (DescriptionPairs.ContainsKey(description_md5) == false)
                                {
                                    DescriptionId++;
                                    DescriptionPairs.Add(description_md5, DescriptionId);
                                    eis_product_DescriptionID = DescriptionId;
                                    DI.DI.VM_APP.AddDescriptionID(DescriptionId, vm_eis_product_description);
                                }
                                else
                                {
                                    eis_product_DescriptionID = DescriptionPairs[description_md5];
                                }



                                // Missing entries get a fresh empty BitArray of the configured
                                // size; existing entries are the dictionary's own instances, so
                                // the flags set below also change the caller's dictionaries.
                                BitArray vm_eis_product_ProductCategoriesFlags = ProdToCatBtiArray.ContainsKey(eis_productid_osapp) ? ProdToCatBtiArray[eis_productid_osapp] : new BitArray(C.CategoryBitArraySize);
                                BitArray vm_eis_product_ProductFilterFlags = Statuses.ContainsKey(eis_productid_osapp) ? Statuses[eis_productid_osapp] : new BitArray(C.FilterBitArraySize);
                                // Clearance products get both the clearance category bit and the
                                // clearance filter bit.
                                if (vm_eis_product_vyprodej)
                                {
                                    vm_eis_product_ProductCategoriesFlags.Set(DI.DI.VM_APP.CategoryVyprodejBit, true);
                                }

                                if (vm_eis_product_vyprodej)
                                {
                                    vm_eis_product_ProductFilterFlags.Set((int)FilterBits.B50_vyprodej, true);
                                }


                                if (limited_amount_prediction)
                                {
                                    vm_eis_product_ProductFilterFlags.Set(54, true); 
                                }

                                if (free_shipping_prediction)
                                {
                                    vm_eis_product_ProductFilterFlags.Set(55, true); 
                                }

                                // Exactly one of bits 52 and 51 is set per product, chosen by the
                                // parsed free shipping flag, which defaults to true.
                                if (vm_eis_product_dopravazdarma)
                                {
                                    vm_eis_product_ProductFilterFlags.Set(52, true); 
                                }
                                else
                                {
                                    vm_eis_product_ProductFilterFlags.Set(51, true);
                                }


                                // Both ids stay 0 when the master card or preparation is not
                                // found.
                                int eis_product_KmenovaKartaID = 0;
                                if (KmenovkyData.ContainsKey(vm_eis_product_abo_kmenovakarta_eiskod))
                                {
                                    eis_product_KmenovaKartaID = KmenovkyData[vm_eis_product_abo_kmenovakarta_eiskod].ID;
                                }


                                int eis_product_PriprevakID = 0;
                                // For a known preparation, registers its usage description, then,
                                // when it has active substances, a comma-separated list in which
                                // each entry is the display name from UcinneLatkyTNO, followed by
                                // " - " and the value when that value is non-empty, e.g. "A - 5 g,
                                // B". Every key in UcinneLatky must exist in UcinneLatkyTNO, or
                                // the indexer throws KeyNotFoundException.
                                if (PripravkyData.ContainsKey(vm_eis_product_abo_pripravek_zkraceny_nazev))
                                {
                                    eis_product_PriprevakID = PripravkyData[vm_eis_product_abo_pripravek_zkraceny_nazev].ID;
                                    DI.DI.VM_APP.add_PopisPouzitiDesctiption(eis_product_PriprevakID, PripravkyData[vm_eis_product_abo_pripravek_zkraceny_nazev].getDesription());
                                    if (!Equals(PripravkyData[vm_eis_product_abo_pripravek_zkraceny_nazev].UcinneLatky, null))
                                    {
                                        if (PripravkyData[vm_eis_product_abo_pripravek_zkraceny_nazev].UcinneLatky.Count > 0)
                                        {
                                            string sUcinneLatky = "";
                                            foreach (var kvpUL in PripravkyData[vm_eis_product_abo_pripravek_zkraceny_nazev].UcinneLatky)
                                            {
                                                if (sUcinneLatky.Length > 0)
                                                {
                                                    sUcinneLatky += ", ";
                                                }

                                                if (kvpUL.Value.Length > 0)
                                                {
                                                    sUcinneLatky += UcinneLatkyTNO[kvpUL.Key] + " - " + kvpUL.Value;
                                                }
                                                else
                                                {
                                                    sUcinneLatky += UcinneLatkyTNO[kvpUL.Key];
                                                }
                                            }
                                            DI.DI.VM_APP.addDescriptionUcinneLatky(eis_product_PriprevakID, sUcinneLatky);
                                        }
                                    }

                                }


                                // Použitelnost aplikační bity
                                IEnumerable<int> mesicePouziti = StringToIntList(vm_eis_product_pouziti);
                                // Bit UseFlagStartingIndex + (m - 1) records whether month m is in
                                // the usage list; all 12 bits are written, so a true left in the
                                // incoming BitArray is cleared. For "3,4,12", bits +2, +3 and +11
                                // are set and the rest cleared.
                                vm_eis_product_ProductFilterFlags.Set(UseFlagStartingIndex, mesicePouziti.Contains(1));
                                vm_eis_product_ProductFilterFlags.Set(UseFlagStartingIndex + 1, mesicePouziti.Contains(2));
                                vm_eis_product_ProductFilterFlags.Set(UseFlagStartingIndex + 2, mesicePouziti.Contains(3));
                                vm_eis_product_ProductFilterFlags.Set(UseFlagStartingIndex + 3, mesicePouziti.Contains(4));
                                vm_eis_product_ProductFilterFlags.Set(UseFlagStartingIndex + 4, mesicePouziti.Contains(5));
                                vm_eis_product_ProductFilterFlags.Set(UseFlagStartingIndex + 5, mesicePouziti.Contains(6));
                                vm_eis_product_ProductFilterFlags.Set(UseFlagStartingIndex + 6, mesicePouziti.Contains(7));
                                vm_eis_product_ProductFilterFlags.Set(UseFlagStartingIndex + 7, mesicePouziti.Contains(8));
                                vm_eis_product_ProductFilterFlags.Set(UseFlagStartingIndex + 8, mesicePouziti.Contains(9));
                                vm_eis_product_ProductFilterFlags.Set(UseFlagStartingIndex + 9, mesicePouziti.Contains(10));
                                vm_eis_product_ProductFilterFlags.Set(UseFlagStartingIndex + 10, mesicePouziti.Contains(11));
                                vm_eis_product_ProductFilterFlags.Set(UseFlagStartingIndex + 11, mesicePouziti.Contains(12));



                                string stateExpiraceTXT = "";
                                // NextDouble gives a value in [0, 1); rounded to two places and
                                // cast to int, it is 1 only for draws of about 0.995 or more, so
                                // roughly one product in two hundred gets the status text.
                                int yesORno = (int) Math.Round(
                                                    RandomNumberBetween(decimal.Zero, decimal.One), 
                                                    2, 
                                                    MidpointRounding.ToEven);
                                if (yesORno > 0)
                                {
                                    stateExpiraceTXT = "zjišťujeme stav";
                                }

                                int SeasonAkt = 0;
                                int MinSeasonAkt = 0;

                                int[,] predictions = new int[12, 3];


                                // The statistics cell is pipe-delimited: current season value,
                                // previous season value, then three comma lists whose first
                                // element is skipped. List 2 fills column 2, list 3 column 1 and
                                // list 4 column 0, with element k (k ≥ 1) going to row k - 1, so
                                // "x,4,7" puts 4 in row 0 and 7 in row 1. A list with more than 13
                                // elements would index past the 12 rows and throw; products
                                // without an entry keep all zeros.
                                if (StatistikyProdeje.ContainsKey(eis_productid_osapp))
                                {
                                    string cell = StatistikyProdeje[eis_productid_osapp];
                                    string[] celldata = cell.Split('|');
                                    SeasonAkt = System.Convert.ToInt32(celldata[0]);
                                    MinSeasonAkt = System.Convert.ToInt32(celldata[1]);
                                    var saPocty = celldata[2].Split(',');
                                    for (int ij = 1; ij < saPocty.Length; ij++)
                                    {
                                        predictions[ij - 1, 2] = System.Convert.ToInt32(saPocty[ij]);
                                    }
                                    saPocty = celldata[3].Split(',');
                                    for (int ij = 1; ij < saPocty.Length; ij++)
                                    {
                                        predictions[ij - 1, 1] = System.Convert.ToInt32(saPocty[ij]);
                                    }
                                    saPocty = celldata[4].Split(',');
                                    for (int ij = 1; ij < saPocty.Length; ij++)
                                    {
                                        predictions[ij - 1, 0] = System.Convert.ToInt32(saPocty[ij]);
                                    }
                                }

                                // Price carries the action price, or the regular price when there
                                // is no action, and PriceNoDiscount always carries the regular
                                // price.
                                VM_eis_product producten_row = new VM_eis_product
                                {
                                    eis_productid = eis_productid_osapp,
                                    Package = vm_eis_product_ks_v_kartone,
                                    ProductCategoriesFlags = vm_eis_product_ProductCategoriesFlags,
                                    ProductFilterFlags = vm_eis_product_ProductFilterFlags,
                                    DescriptionID = eis_product_DescriptionID,
                                    Expiration = vm_eis_product_expirace_DT,
                                    VoucherNr = (string)data_products.Rows[i][itcnObjProd_Kod],
                                    Name = (string)data_products.Rows[i][itcnObjProd_Nazev],
                                    ID_VatCode = vm_eis_product_VatCodeId,
                                    PriceDPC = vm_eis_product_priceDPC,
                                    Price = vm_eis_product_current_actionprice,
                                    PriceNoDiscount = vm_eis_product_current_price,
                                    ExtId = vm_eis_product_ExtId,
                                    BarCode = vm_eis_product_ean,
                                    AktualniSezona = SeasonAkt,
                                    MinulaSezona = MinSeasonAkt,
                                    LandatorWebID = vm_eis_product_landator_web_id,
                                    ABO_PripravekID = eis_product_PriprevakID,
                                    ABO_KmenovaKartaID = eis_product_KmenovaKartaID,
                                    ImagePath = vm_eis_product_image_filepath,
                                    DopravaZdarma = vm_eis_product_dopravazdarma,
                                    Price_P1_NoDiscount = vm_eis_product_current_price_P1,
                                    Price_P2_NoDiscount = vm_eis_product_current_price_P2,
                                    Points = vm_eis_product_points,
                                    WarehouseQtyComment1 = stateExpiraceTXT,
                                };
                                // Same download rule as for rewards, with the product row passed
                                // as the target for the image.
                                if (vm_eis_product_image_downloading == false)
                                {
                                    bool vm_eis_product_image_exists = true;
                                    if ((Equals(vm_eis_product_image_id, null))) { vm_eis_product_image_exists = false; }
                                    if (vm_eis_product_image_id.Length == 0) { vm_eis_product_image_exists = false; }
                                    if (vm_eis_product_image_exists)
                                    {
                                        HUB.APP_DOWNLOADER.AddRequest(vm_eis_product_image_id, ObjectType.Product, producten_row);
                                    }
                                }

                                producten_row.setPredictions(predictions);

                                retOC.Add(producten_row);
                            }
                        }
                    }
                }

                // Rewards are published sorted by ascending price, and ReCalcOrder runs only after
                // they are assigned.
                ObservableCollection<VM_Reward> rewardsOC =
                    new ObservableCollection<VM_Reward>(
                        rewards.OrderBy(o => o.Price).ToList());

                DI.DI.VM_APP_REWARDS_INSTANCE.Rewards = rewardsOC;
                DI.DI.VM_APP_REWARDS_INSTANCE.ReCalcOrder();

            }

            // Products are returned in name order, not in database order.
            return new ObservableCollection<VM_eis_product>(retOC.OrderBy(o => o.Name).ToList());
        }
        /// <summary>
        /// Lazy iterator: null or empty input yields nothing, and pieces that do not parse as int
        /// are skipped, so "1, 3,x,12" yields 1, 3 and 12 because int.TryParse accepts surrounding
        /// spaces.
        /// </summary>
        public static IEnumerable<int> StringToIntList(string str)
        {
            if (string.IsNullOrEmpty(str))
                yield break;

            foreach (var s in str.Split(','))
            {
                if (int.TryParse(s, out var i))
                    yield return i;
            }
        }
        /// <summary>
        /// Returns the text before the first dot, so "AB12.5" gives "AB12". Text with no dot, or
        /// starting with one, comes back whole, and null or whitespace gives an empty string.
        /// </summary>
        public static string GetUntilDot(string text)
        {
            if (!string.IsNullOrWhiteSpace(text))
            {
                int pos = text.IndexOf('.');

                if (pos > 0)
                {
                    return text.Substring(0, pos);
                }
                else
                {
                    return text;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Uses the shared random field; NextDouble lies in [0, 1), so the result lies in
        /// [minValue, maxValue).
        /// </summary>
        private static decimal RandomNumberBetween(decimal minValue, decimal maxValue)
        {
            var next = (decimal) random.NextDouble();

            return minValue + (next * (maxValue - minValue));
        }
        /// <summary>
        /// Copies the whole public database into a new in-memory SQLite connection through the
        /// SQLite backup API, then closes the public connection, so after the call only dbMEMORY is
        /// open.
        /// </summary>
        internal static void copyToMemory()
        {
            dbMEMORY = new SqliteConnection("Data Source=:memory:");
            dbMEMORY.Open();
            dbConPublic.BackupDatabase(dbMEMORY);
            dbConPublic.Close();
        }
        /// <summary>
        /// Looks up an icon by id in the cached files table under a fixed object name, accepting
        /// any attribute.
        /// </summary>
        public static BitmapImage getGuiIconBitmapImageFromDb(string iconId)
        {
            return getBitmapImageFromDb("agb_vrnproductstatusimage", iconId, "");
        }
        /// <summary>
        /// Searches sysFilesTable, which must already be loaded, for the first row matching all
        /// three filters, where an empty filter matches any value. Leading zeros are stripped from
        /// objectid but one character is always kept, so "0042" becomes "42" and "000" becomes "0".
        /// Returns null when no row matches or the content is null.
        /// </summary>
        public static BitmapImage getBitmapImageFromDb(string objectname, string objectid, string objectattribute)
        {
            while (objectid.StartsWith("0") && objectid.Length > 1)
            {
                objectid = objectid.Substring(1);
            }

            int x = -1;
            for (int i = 0; i < sysFilesTable.Rows.Count; i++)
            {
                if (objectname == "" || sysFilesTable.Rows[i]["objectname"].ToString() == objectname)
                {
                    if (objectid == "" || sysFilesTable.Rows[i]["objectid"].ToString() == objectid)
                    {
                        if (objectattribute == "" || sysFilesTable.Rows[i]["objectattribute"].ToString() == objectattribute)
                        {
                            x = i;
                            break;
                        }
                    }
                }
            }

            if (x == -1)
            {
                return null;
            }

            var v = (byte[])sysFilesTable.Rows[x][dbcnFiles_Content];

            if (v == null)
            {
                return null;
            }

            BitmapImage image = new BitmapImage();
            image.BeginInit();
            // OnLoad makes EndInit read the whole stream, so the finished image no longer depends
            // on the MemoryStream.
            image.CacheOption = BitmapCacheOption.OnLoad;

            image.StreamSource = new MemoryStream(v);
            image.EndInit();
            return image;

        }
        /// <summary>
        /// The invariant culture makes "12.50" read as 12.5 whatever the machine's decimal
        /// separator is.
        /// </summary>
        static decimal Read_DECIMAL_from_STRING_SQLITE(object Cell)
        {
            return System.Convert.ToDecimal(Cell, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
