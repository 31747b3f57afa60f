/*
 * Plain data holders filled from dictionaries shaped like the ones Json.Deserialize returns.
 */
using System.Collections.Generic;

namespace Seltaria
{
	public class PlatformIdInfo
	{
		internal string _rawData;

		public PlatformIdInfo()
		{
		}

		public PlatformIdInfo(string rawData)
		{
			_rawData = rawData;
		}
	}

	public class GiftInfo
	{
		public int SerialNumber;
		public string Name;
		public string Message;
		public int Count;

		public GiftInfo(Dictionary<string, object> data)
		{
			// The direct casts need serialNumber and count to be boxed ints, which is what
			// Json.Deserialize gives for whole numbers that fit; a missing key throws.
			SerialNumber = (int)data["serialNumber"];
			Name = (string)data["name"];
			Message = (string)data["message"];
			Count = (int)data["count"];
		}
	}

	public class ProductInfo
	{
		public string ProductID;

		public ProductInfo(string productId, Dictionary<string, object> data)
		{
			// Only the id is kept; the data dictionary is not read.
			ProductID = productId;
		}
	}

	public class FriendInfo
	{
		public int UserId;

		public FriendInfo(Dictionary<string, object> data)
		{
			UserId = (int)data["userId"];
		}
	}
}
