using System;
using System.Collections.Generic;

/// <summary>
/// The items the player owns (bought or given), for this device only.
/// </summary>
[Serializable]
public class PlayerItems : IDataSecurityProperties {
	public string DeviceID { get; set; }
	public List<ItemInfo> items = new List<ItemInfo>();

	public string FileName {
		get { return "wof_playerstore.dat"; }
	}

	/// <summary>
	/// The stored item, or a new one with quantity 0 (stored only by Set).
	/// </summary>
	public ItemInfo Get(string itemID) {
		ItemInfo item = items.Find(i => i.itemID == itemID);
		return item ?? new ItemInfo { itemID = itemID };
	}

	public void Set(ItemInfo item) {
		items.RemoveAll(i => i.itemID == item.itemID);
		items.Add(item);
	}

	public void ClearData() {
		items.Clear();
	}

	/// <summary>
	/// The list is the data: nothing to rebuild.
	/// </summary>
	public void AfterLoad() {
	}

	public void BeforeSave() {
	}

	[Serializable]
	public class ItemInfo {
		public string itemID;
		public int quantity;
		public DateTime aquired;

		public void SetAquiredNow() {
			aquired = DateTime.Now;
		}
	}
}
