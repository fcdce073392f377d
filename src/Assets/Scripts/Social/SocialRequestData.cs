/*
 * Builds a SocialRequestData from one request record that has already been parsed into a
 * dictionary. It copies the id, the application, the sender, the recipient, the message and the
 * time. It then parses the nested JSON string under "data" to get the item id and to learn whether
 * the request is an ask or a send. Adapters' DeleteRequest calls take the result.
 */
using System;
using System.Collections.Generic;
using DevTools.DebugConsole;
using ANMiniJSON;

namespace Assets.Scripts.Social
{
	public class SocialRequestData
	{
		/// <summary>
		/// None stays as the value when the data's type is neither "send" nor "ask".
		/// </summary>
		public enum RequestType {None, Ask, Send};
		
        public RequestType Type;
        public int ItemId;
        public String Id = string.Empty;
		public string AppName  = string.Empty;
		public String AppNamespace = string.Empty;
		public string AppId = string.Empty;
		public string ToUserId = string.Empty;
		public string ToUserName = string.Empty;
		public string FromUserId = string.Empty;
		public string FromUserName = string.Empty;
		public string Data = string.Empty;
		public string Message = string.Empty;
		public string Time = string.Empty;
		
		/// <summary>
		/// Every key read here must be present, or the indexer throws KeyNotFoundException.
		/// "application", "to" and "from" must hold nested dictionaries.
		/// </summary>
		public static SocialRequestData GenerateItem(Dictionary<string, object> dict)
		{
			SocialRequestData item = new SocialRequestData();
			
			item.Id = dict["id"].ToString();
			Dictionary<string, object> app = dict["application"] as Dictionary<string, object>;
			item.AppId = app["id"].ToString();
			item.AppName = app["name"].ToString();
			item.AppNamespace = app["namespace"].ToString();
			Dictionary<string, object> to = dict["to"] as Dictionary<string, object>;
			item.ToUserId = to["id"].ToString();
			item.ToUserName = to["name"].ToString();
			Dictionary<string, object> from = dict["from"] as Dictionary<string, object>;
			item.FromUserId = from["id"].ToString();
			item.FromUserName = from["name"].ToString();
			item.Data = dict["data"].ToString();
			item.Message = dict["message"].ToString();
			item.Time = dict["created_time"].ToString();
			
			// Data holds a JSON string. For example, {"item":5,"type":"send"} gives ItemId 5 and
			// Type Send. Convert.ToInt32 accepts the long that the parser produces for whole
			// numbers.
			Dictionary<string, object> dataDict = MiniJSON.Json.Deserialize(item.Data) as Dictionary<string, object>;
            item.ItemId = Convert.ToInt32(dataDict["item"]);
			// The comparison is case-sensitive, so "Send" leaves Type at None.
			if((string)dataDict["type"]=="send")
			{
				item.Type = RequestType.Send;
			}else if((string)dataDict["type"]=="ask")
			{
				item.Type = RequestType.Ask;
			}
            
            DebugConsole.Log("Request generate: "+item.ItemId+" "+item.Type);
			
			return item;
		}	
	}
}
