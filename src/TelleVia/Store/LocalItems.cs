using UnityEngine;
using System.Collections.Generic; //List

namespace TelleVia.Store {
	/// <summary>
	/// Class to manipulate all items locally (purchased by the player)
	/// </summary>
	public static class LocalItems {
		
		/// <summary>
		/// A balance of zero or less, or any exception, counts as not owned.
		/// </summary>
		public static bool HasItem(string itemID) {
			bool result = false;
			try {
				result = (Store.LocalItems.GetItemBalance(itemID) > 0);
			} catch(System.Exception) {
				result = false;
			}
			return result;
		}
		
		/// <summary>
		/// Returns 0 on any failure, so callers cannot tell a missing item from a failed lookup.
		/// </summary>
		public static int GetItemBalance(string itemID) {
			int result = 0;
			try {
				GameData.Tracer.Write(string.Format("Store.LocalItems.GetItemBalance: {0} (...)", itemID));
				
				GameData.Lock();
				try {
					PlayerItems.ItemInfo info = GameData.playerItems.Get(itemID);
					result = info.quantity;
				} finally {
					GameData.Unlock();
				}
				GameData.Tracer.Write(string.Format("Store.LocalItems.GetItemBalance: {0} = {1}", itemID, result));
			} catch(System.Exception) {
				result = 0;
			}
			return result;
		}
		
		
		/// <summary>
		/// Returns null on any failure.
		/// </summary>
		public static PlayerItems.ItemInfo GetItemInfo(string itemID) {
			PlayerItems.ItemInfo result = null;
			
			try {
				GameData.Lock();
				try {
					result = GameData.playerItems.Get(itemID);
				} finally {
					GameData.Unlock();
				}
				return result;
			} catch(System.Exception) {
				result = null;
			}
			return result;
		}

		/// <summary>
		/// Give a item for player (the player despends or loses it when the atribute "Depletable" is true)
		/// </summary>
		/// <param name='itemID'>
		/// Item ID.
		/// </param>
		public static void GiveItem(string itemID) {
			Store.LocalItems.GiveItem(itemID, 1);
		}
		

		/// <summary>
		/// Give a item for player (the player despends or loses it when the atribute "Depletable" is true)
		/// </summary>
		/// <param name='itemID'>
		/// Item ID.
		/// </param>
		/// <param name='qty'>
		/// Qty.
		/// </param>
		public static void GiveItem(string itemID, int qty) {
			try {
				GameData.Tracer.Write(string.Format("Store.Facade.GiveItem: {0}, qty={1}", itemID, qty));
				
				GameData.Lock();
				try {
					PlayerItems.ItemInfo pitem = GameData.playerItems.Get(itemID);
					// A zero or negative balance is replaced, not added to. Example: -2 given 1
					// becomes 1, and 2 given 1 becomes 3.
					if(pitem.quantity <= 0) {
                        pitem.quantity = qty;
					} else {
						pitem.quantity += qty;
					}
				    pitem.SetAquiredNow();
				    GameData.playerItems.Set(pitem);
				    // Saved while the lock is held, so the stored file matches the change.
				    // Exceptions are swallowed, so a failed give leaves the balance unchanged.
				    GameData.SavePlayerItems();
				} finally {
					GameData.Unlock();
				}
			} catch(System.Exception) {
				
			}
		}

		/// <summary>
		/// Renew the item values with new qty from the store
		/// </summary>
		/// <param name='itemID'>
		/// Item ID.
		/// </param>
		/// <param name='currentQty'>
		/// Current qty.
		/// </param>
		public static void RenewItemValues(string itemID, int currentQty) {
			
			try {
				GameData.Tracer.Write(string.Format("Store.Facade.SetItemValues: {0}, currentQty={1}", itemID, currentQty));
				
				GameData.Lock();
				try {
					PlayerItems.ItemInfo pitem = GameData.playerItems.Get(itemID);
					// Overwrites the balance whatever its current value. Example: a balance of 4
					// renewed with 1 becomes 1.
					pitem.quantity     = currentQty;
                    pitem.SetAquiredNow();
                    GameData.playerItems.Set(pitem);
                    GameData.SavePlayerItems();
                } finally {
					GameData.Unlock();
				}
			} catch(System.Exception) {
				
			}
		}
	}
}
