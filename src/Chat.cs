using System;
using System.Collections.Generic;

// Received chat history; OnReciveMessage is raised for each new message.
public static class Chat
{
	public class Message
	{
		public string id;
		public string text;
		public string login;
		public string name;
		public string time;
		public string lang;
		public int level;
		public int likes;
		public bool isBid;
	}

	public static event Action<Message> OnReciveMessage;
	static List<Message> messages = new List<Message>();

	public static List<Message> GetMessages()
	{
		lock (messages)
		{
			return new List<Message>(messages);
		}
	}

	// a message the server relayed (fox): kept, then handed to the open chats
	public static void AddMessage(Message message)
	{
		lock (messages)
		{
			messages.Add(message);
		}
		if (OnReciveMessage != null) OnReciveMessage(message);
	}
}
