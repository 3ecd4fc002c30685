/*
 * Holds one purchasable product's store-specific identifiers as Unity-serialized fields and turns
 * them into a Unity Purchasing IDs collection. The constructor and Unity serialization both fill
 * the private fields behind read-only properties. ToIDs walks the store keys in a fixed order. It
 * adds each non-empty key under its store's name and counts how many it added. The unity key, type
 * and tag are carried along, but ToIDs does not read them.
 */
using UnityEngine;
using System;
using UnityEngine.Purchasing;

namespace Melmera.IAP
{
	/// <summary>
	/// Serializable so Unity can store the fields in an asset or component. The properties have
	/// private setters, so after construction only serialization changes the values.
	/// </summary>
	[Serializable]
	public class CatalogItemData
	{
		[SerializeField]
		[Header("Keys")]
		private string m_unityKey;
		[SerializeField]
		private ProductTypeU m_type;
		[SerializeField]
		private string m_googleKey;
		[SerializeField]
		private string m_amazonKey;
		[SerializeField]
		private string m_samsungKey;
		[SerializeField]
		private string m_tizenKey;
		[SerializeField]
		private string m_iosKey;
		[SerializeField]
		private string m_macKey;
		[SerializeField]
		private string m_windowsKey;
		[SerializeField]
		private string m_facebookKey;
		[SerializeField]
		private string m_unityChannelKey;
		[SerializeField]
		private string m_moolahKey;

		[SerializeField]
		[Header("Tag")]
		private string m_tag;


		/// <summary>
		/// unityChannelKey and moolahKey have no parameter here, so instances built through this
		/// constructor leave them null and only Unity serialization can fill them. facebookKey
		/// comes before windowsKey in the argument order.
		/// </summary>
		public CatalogItemData(string unityKey, ProductTypeU type, string tag, string googleKey, string amazonKey, string samsungKey, string tizenKey, string iosKey, string macKey, string facebookKey, string windowsKey)
		{
			this.unityKey = unityKey;
			this.type = type;
			this.tag = tag;
			this.googleKey = googleKey;
			this.amazonKey = amazonKey;
			this.samsungKey = samsungKey;
			this.tizenKey = tizenKey;
			this.iosKey = iosKey;
			this.macKey = macKey;
			this.facebookKey = facebookKey;
			this.windowsKey = windowsKey;
		}

		public string unityKey
		{
			get{ return m_unityKey; }
			private set{ m_unityKey = value; }
		}

		public ProductTypeU type
		{
			get{ return m_type; }
			private set{ m_type = value; }
		}
		public string tag {
			get { return this.m_tag; }
			private set { m_tag = value; }
		}
		public string googleKey {
			get { return m_googleKey; }
			private set { m_googleKey = value; }
		}
		public string amazonKey {
			get { return m_amazonKey; }
			private set { m_amazonKey = value; }
		}
		public string samsungKey {
			get { return m_samsungKey; }
			private set { m_samsungKey = value; }
		}
		public string tizenKey {
			get { return m_tizenKey; }
			private set { m_tizenKey = value; }
		}
		public string iosKey {
			get { return m_iosKey; }
			private set { m_iosKey = value; }
		}
		public string macKey {
			get { return m_macKey; }
			private set { m_macKey = value; }
		}
		public string facebookKey {
			get { return m_facebookKey; }
			private set { m_facebookKey = value; }
		}
		public string unityChannelKey {
			get { return m_unityChannelKey; }
			private set { m_unityChannelKey = value; }
		}
		public string moolahKey {
			get { return m_moolahKey; }
			private set { m_moolahKey = value; }
		}
		public string windowsKey {
			get { return m_windowsKey; }
			private set { m_windowsKey = value; }
		}
	}//class

	public static class CatalogDataExtensions
	{
		/// <summary>
		/// Returns null with count 0 for a null item. Otherwise count is the number of stores
		/// added, which can be 0 with an empty, non-null IDs. Example: setting only googleKey and
		/// iosKey gives two entries and count 2.
		/// </summary>
		public static IDs ToIDs(this CatalogItemData data, out int count)
		{

			count = 0;

			if (data == null)
			{
				return null;
			}

			var ids = new IDs();
			// Null and empty keys are both skipped, so a store left blank in the inspector gets no
			// identifier.
			if (!string.IsNullOrEmpty(data.googleKey))
			{
				ids.Add(data.googleKey, GooglePlay.Name);
				++count;
			}
			if (!string.IsNullOrEmpty(data.amazonKey))
			{
				ids.Add(data.amazonKey, AmazonApps.Name);
				++count;
			}
			if (!string.IsNullOrEmpty(data.samsungKey))
			{
				ids.Add(data.samsungKey, SamsungApps.Name);
				++count;
			}
			if (!string.IsNullOrEmpty(data.tizenKey))
			{
				ids.Add(data.tizenKey, TizenStore.Name);
				++count;
			}
			if (!string.IsNullOrEmpty(data.iosKey))
			{
				ids.Add(data.iosKey, AppleAppStore.Name);
				++count;
			}
			if (!string.IsNullOrEmpty(data.macKey))
			{
				ids.Add(data.macKey, MacAppStore.Name);
				++count;
			}
			if (!string.IsNullOrEmpty(data.windowsKey))
			{
				ids.Add(data.windowsKey, WinRT.Name);
				++count;
			}
			if (!string.IsNullOrEmpty (data.facebookKey)) {
				ids.Add (data.facebookKey, FacebookStore.Name);
				++count;
			}
			// The unity channel key is registered under the XiaomiMiPay store name.
			if (!string.IsNullOrEmpty(data.unityChannelKey))
			{
				ids.Add(data.unityChannelKey, XiaomiMiPay.Name);
				++count;
			}
			if (!string.IsNullOrEmpty(data.moolahKey))
			{
				ids.Add(data.moolahKey, MoolahAppStore.Name);
				++count;
			}

			return ids;

		}
	}//class

}//namespace Melmera.IAP
