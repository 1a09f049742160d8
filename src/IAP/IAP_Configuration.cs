/*
 * Builds the in-app purchase configuration once from an XML resource and keeps it as a singleton.
 * GetInstance parses the library, then LoadReferences turns the reference nodes into VirtualItems
 * and LoadProductConfiguration turns each product node into a ProductConfiguration with its
 * store-specific identifiers; both reload the resource through GetIAP_Library. The API key and the
 * Local and Internal product IDs come from the same document. Lookups then go through the product
 * list, the key table and the virtual items.
 */
using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using IAP.Stores;


namespace IAP {

	[Serializable]
	public class IAP_Configuration {
		#region Constants
		/// <summary>
		/// Local node for lose and win, has no definition and product reference.
		/// </summary>
		/// <remarks>
		/// Should use Win or Lose option only sent by the button 
		/// (lose for try again and win for pass the level)
		/// </remarks>
		internal const string dbLocal = "Local";
		internal const string dbLose = "Lose";
		internal const string dbWin = "Win";
		internal const string dbProductConfigurations = "ProductConfigurations";
		internal const string dbProductConfiguration = "ProductConfiguration";
		//New for Unity Purchasing - definition virou atributo no propduct configuration
		internal const string dbDefinition = "Definition";

		//New field for Unity Purchasing
		internal const string dbEnumFieldProductType = "productType";

		internal const string dbConsumable = "Consumable";
		internal const string dbNonConsumable = "NonConsumable";
		internal const string dbSubscription = "Subscription";
		internal const string dbUniqueContent = "UniqueContent";
		internal const string dbGold = "Gold";
		internal const string dbSilver = "Silver";
		internal const string dbGems = "Gems";

		internal const string dbProductConfigurationKey = "key";
		internal const string dbProductConfigurationID = "id";

		internal const string dbIAP_Config = Constants.IAP_LIB_NAME;
		internal const string dbInternal = "Internal";
		internal const string dbElse = "Else";
		internal const string dbRestart = "Restart";
		internal const string dbProductReferences = "ProductReferences";

		/// <summary>
		/// Sentinel value for a product key that has no configuration index.
		/// </summary>
		internal const int ProductConfigurationKeyNotFound = -1;

		#endregion

		#region Singleton Pattern
		private static IAP_Configuration _instance = null;
		/// <summary>
		/// Returns the cached instance; the first call builds it, and a null document returns null
		/// with nothing cached, so a later call tries again.
		/// </summary>
		public static IAP_Configuration GetInstance() {
			if(_instance == null) {
				XmlDocument document = GetIAP_Library();

				if(document == null) {
					Debug.Log("Errored trying to Load IAP from xml file");
					return null;
				}
				XmlNode node;
				// Because _instance is assigned here, the VirtualItem delegates built below can
				// reach it through GetInstance, and an exception in any later step leaves this
				// partly filled object cached for later calls.
				_instance = new IAP_Configuration();

				_instance.LoadReferences();
				_instance.LoadProductConfiguration();
				_instance.ApiKey = document.SelectSingleNode("IAP_Configuration").Attributes["ApiKey"].Value;

                node = document.SelectSingleNode(Constants.DB_IAP_LIB + "/" + dbLocal + "/" + dbLose);
                // Either the Lose or the Win node with enabled set to "1" turns
                // localTransactionEnabled on; nothing here turns it off again.
                if (node.Attributes["enabled"].Value == "1") {
                    _instance.localTransactionEnabled = true;
                }
                _instance.localData.newProductID = new ProductID(dbLocal, node.Attributes[ProductID.dbEnumField].Value);

                node = document.SelectSingleNode(Constants.DB_IAP_LIB + "/" + dbLocal + "/" + dbWin);
                if (node.Attributes["enabled"].Value == "1") {
                    _instance.localTransactionEnabled = true;
                }
                // Assigns the same field as the Lose node above, so the Win node's product ID is
                // the one that remains.
                _instance.localData.newProductID = new ProductID(dbLocal, node.Attributes[ProductID.dbEnumField].Value);

				node = document.SelectSingleNode(Constants.DB_IAP_LIB + "/" + dbInternal + "/" + dbElse);
				// The Internal node gives the fallback product ID from Else and the
				// restore-purchases ID from Restart.
				_instance.internalData.dumbProductID = new ProductID(dbInternal, node.Attributes[ProductID.dbEnumField].Value);

				node = document.SelectSingleNode(Constants.DB_IAP_LIB + "/" + dbInternal + "/" + dbRestart);
				_instance.internalData.restorePurchasesID = new ProductID(dbInternal, node.Attributes[ProductID.dbEnumField].Value);
			}
			return _instance;
		}
		#endregion Singleton Pattern

		#region Static configuration area
		private static XmlDocument GetIAP_Library() {
			XmlDocument iap_library = new XmlDocument();
			// With no resolver, external DTDs or entities referenced by the XML are not fetched.
			iap_library.XmlResolver = null;
			// Resources.Load returns a TextAsset whose ToString is its text; a missing resource
			// makes this line throw instead of returning null.
			iap_library.LoadXml(Resources.Load(IAP.Constants.IAP_LIB_FILENAME).ToString());
			return iap_library;
		}

		#region Get attributes Methods
		/// <summary>
		/// Recognizes six child names and adds one VirtualItem for each; other names are ignored.
		/// The iapWebSite item's delegate ignores its argument and opens the ApiKey of the active
		/// data set's Token, while the others open the URL passed as the argument.
		/// </summary>
		private void LoadReferences() {
			references = new ProductReferences();
			XmlNode node = GetIAP_Library().SelectSingleNode(Constants.DB_IAP_LIB + "/" + Constants.ProductReferences);
			XmlNodeList node0 = node.ChildNodes;
			foreach(XmlNode item in node0) {

				if(item.Name == "iapWebSite") {
					references.virtualItems.Add(ProductReferences.iapWebSite,
					                            new VirtualItem(
						GreaterType.DataSet,
						item.Attributes["value"].Value, //Value,
						delegate(object args) {
													Debug.Log("Http open: " + args.ToString());
							Application.OpenURL(
								((IAP.Stores.Token)IAP_Configuration.GetInstance().GetActiveDataSet()).ApiKey
								);
						}
					));
				} else if(item.Name == "facebookLanvilor") {
					references.virtualItems.Add("facebookLanvilor",
					                            new VirtualItem(
						GreaterType.String,
						item.Attributes["value"].Value, //Value,
						delegate(object args) {
							Application.OpenURL(
								args.ToString()
								);
						}
					));
				} else if(item.Name == "facebookPageTopScore") {
					references.virtualItems.Add(ProductReferences.facebookPageTopScore,
					                            new VirtualItem(
						GreaterType.String,
						item.Attributes["value"].Value, //Value,
						delegate(object args) {
							Application.OpenURL(
								args.ToString()
								);
						}
					));
				} else if(item.Name == "facebookPageEnergyFree") {
					references.virtualItems.Add(ProductReferences.facebookPageEnergyFree,
					                            new VirtualItem(
						GreaterType.String,
						item.Attributes["value"].Value, //Value,
						delegate(object args) {
							Application.OpenURL(
								args.ToString()
								);
						}
					));
				}
				else if(item.Name == "termsOfService") {
					references.virtualItems.Add(ProductReferences.termsOfService,
					                            new VirtualItem(
						GreaterType.String,
						item.Attributes["value"].Value, //Value,
						delegate(object args) {
							Application.OpenURL(
								args.ToString()
								);
						}
					));
				}
				else if(item.Name == "privacyPolicy") {
					references.virtualItems.Add(ProductReferences.privacyPolicy,
					                            new VirtualItem(
						GreaterType.String,
						item.Attributes["value"].Value, //Value,
						delegate(object args) {
							Application.OpenURL(
								args.ToString()
								);
						}
					));
				}
			}
		}
		
		/// <summary>
		/// Every child of ProductConfigurations becomes one ProductConfiguration built from its
		/// product type and id; an item without a ProductReferences child makes refer null and the
		/// loop below throws.
		/// </summary>
		private void LoadProductConfiguration() {
			productConfigurations = new List<ProductConfiguration>();
			XmlNode node = GetIAP_Library().SelectSingleNode(Constants.DB_IAP_LIB + "/" + dbProductConfigurations);
			XmlNodeList items = node.ChildNodes;
			foreach(XmlNode item in items) {
				ProductConfiguration pConfiguration = new ProductConfiguration(item.Attributes[ProductConfiguration.dbEnumFieldProductType].Value, 
				                                                               item.Attributes[ProductConfiguration.dbEnumFieldID].Value);
				
				XmlNode refer = item.SelectSingleNode(dbProductReferences);
				#region New ProductReference Assignment
				int credit;
				foreach(XmlNode itemAsso in refer.ChildNodes) {
					if(itemAsso.Name == ProductReference.dbGoogle) {
						pConfiguration.productReference.googleProductValues.googleProduct = itemAsso.Attributes[ProductReference.dbEnumFieldGoogleProduct].Value;
						pConfiguration.productReference.googleProductValues.googlePayload = itemAsso.Attributes[ProductReference.dbEnumFieldGooglePayload].Value;
					} else if(itemAsso.Name == ProductReference.dbAmazon) {
                        Debug.Log("[IAP_Configuration]Reading Amazon SKU Configuration: " + (string)itemAsso.Attributes[ProductReference.dbEnumFieldAmazonSKU].Value);
                        pConfiguration.productReference.amazonSKU = itemAsso.Attributes[ProductReference.dbEnumFieldAmazonSKU].Value;
                    }else if(itemAsso.Name == ProductReference.dbStoreKit) {
						pConfiguration.productReference.storeKitName = itemAsso.Attributes[ProductReference.dbEnumFieldStoreKit].Value;
					}
					#region New ProductReferences bloced for DataSetYield
					//Product amount by transaction
					else if(itemAsso.Name == ProductReference.dbUnitsPerTransaction) {
						// A non-numeric value gives 0, since new int() is 0: "5" stores 5, "abc"
						// stores 0.
						if(int.TryParse(itemAsso.Attributes[ProductReference.dbEnumFieldValue].Value, out credit)) {
							pConfiguration.productReference.value_uints = credit;
						}else {
							pConfiguration.productReference.value_uints = new int();
						}
					}
					#endregion
				}
				#endregion
				productConfigurations.Add(pConfiguration);
			}
		}
		#endregion
		#endregion Static configuration area
		#region Get objects
		public static ProductConfiguration GetProductConfiguration(ProductID productID) {
			// productConfigurationKeys maps a product key to its index in productConfigurations; a
			// key missing from the Hashtable yields null, and unboxing that to int throws
			// NullReferenceException.
			return IAP_Configuration.GetInstance().productConfigurations[(int)IAP_Configuration.GetInstance().productConfigurationKeys[productID.key]];
		}
		#endregion
		#region Local/Internal Attributes
		//attributes
		public string ApiKey;
        public bool localTransactionEnabled = false;
		#region New internal fields for Data Yield
		public VirtualItem currentActiveDataSet;
		#endregion
        private string _activeWeb = null;
        /// <summary>
        /// Caches the string form of the iapWebSite reference on first read; later changes to the
        /// reference are not seen.
        /// </summary>
        public string ActiveWeb {
            get { 
                if(_activeWeb == null) {
                    _activeWeb = IAP_Configuration.GetInstance().references.virtualItems[ProductReferences.iapWebSite].ToString();
                }
                return _activeWeb; 
            }
        }
		internal int productCount;
		internal int downloadCount;
		internal Hashtable productConfigurationKeys;
		internal List<ProductConfiguration> productConfigurations;
		
		#region Local/Internal Storages
		internal DefaultDatasFields localData = new DefaultDatasFields();
		internal DefaultDatasFields internalData = new DefaultDatasFields();
		#endregion
		
		private ProductReferences references;
		/// <summary>
		/// Write-only: assigns the information references into the ProductReferences built by
		/// LoadReferences, so it must run after GetInstance.
		/// </summary>
		public InformationReferences iapReferences {
			set {
				references.InformationReferencesObj = value;
			}
		}
		#endregion Local/Internal Attributes
		#region 
		/// <summary>
		/// Plain lookup in the virtual items filled by LoadReferences, using one of the six
		/// reference names as key.
		/// </summary>
		public VirtualItem VirtualReferenceFor(string key) {
			return references.virtualItems[key];
		}
		#endregion
		
		#region Methods
        /// <summary>
        /// Gets the DataSets yielded by specific ProductID
        /// </summary>
		public DataSets GetDataSetsFor(ProductID productID) {
			foreach(ProductConfiguration product in productConfigurations) {
				if(product.isDefinitionEquals(productID)) {
					return product.productReference.datasets;
				}
			}
			return null;
		}
        /// <summary>
        /// Retrieve the active (select choosen) DataSet (Token)
        /// </summary>
		public DataSet GetActiveDataSet() {
			return references.virtualItems[
				ProductReferences.iapWebSite
			].DataSet;
		}
		#endregion

        #region Controle de IAP Bonus
        /// <summary>
        /// Delegates to the static IAP_Bonus lookup; the instance adds nothing to the result.
        /// </summary>
        public IAP_Bonus GetBonusFor(ProductID productID) {
            return IAP_Bonus.GetBonusFor(productID);
        }
        #endregion
    }
}
