// Stand-in for the PlayerIO client library and, in process, for PlayerIO's cloud and the game's
// room server: rooms are listed, created and joined, and room messages are relayed as the game's
// client code expects. Every callback and message arrives on a later frame, from the engine's loop.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PlayerIOClient
{
    public delegate void Callback<T>(T value);
    public delegate void MessageReceivedEventHandler(object sender, Message e);

    public static class PlayerIO
    {
        internal static Dictionary<string, Room> rooms = new Dictionary<string, Room>();

        public static void Connect(string gameId, string connectionId, string userId, string auth, string partnerId,
            string[] playerInsightSegments, Callback<Client> successCallback)
        {
            var client = new Client(userId);
            Host.Later(() => successCallback(client));
        }
    }

    public class Client
    {
        public Multiplayer Multiplayer { get; }
        internal Client(string userId) { Multiplayer = new Multiplayer(userId); }
    }

    public class RoomInfo
    {
        public string Id;
        public int OnlineUsers;
        public Dictionary<string, string> RoomData;
    }

    internal class Room
    {
        public string type;
        public bool visible;
        public Dictionary<string, string> data;
        public List<Connection> users = new List<Connection>();
        public Dictionary<string, int> kills = new Dictionary<string, int>(), deaths = new Dictionary<string, int>();
    }

    public class Multiplayer
    {
        readonly string userId;
        internal Multiplayer(string userId) { this.userId = userId; }

        public void ListRooms(string roomType, Dictionary<string, string> searchCriteria, int resultLimit, int resultOffset, Callback<RoomInfo[]> successCallback)
        {
            // Search criteria, result limit and offset are ignored, so every visible room of the
            // type is listed, unlike the real service, which filters by criteria and caps the
            // result count.
            RoomInfo[] list = PlayerIO.rooms.Where(r => r.Value.visible && r.Value.type == roomType)
                .Select(r => new RoomInfo { Id = r.Key, OnlineUsers = r.Value.users.Count, RoomData = new Dictionary<string, string>(r.Value.data) })
                .ToArray();
            Host.Later(() => successCallback(list));
        }

        public void CreateRoom(string roomId, string roomType, bool visible, Dictionary<string, string> roomData, Callback<string> successCallback)
        {
            // An existing id only logs here and never calls back, whereas the real service reports
            // it as an error.
            if (PlayerIO.rooms.ContainsKey(roomId)) { Debug.LogError("PlayerIO: room " + roomId + " already exists"); return; }
            PlayerIO.rooms[roomId] = new Room { type = roomType, visible = visible, data = roomData ?? new Dictionary<string, string>() };
            Host.Later(() => successCallback(roomId));
        }

        public void CreateJoinRoom(string roomId, string roomType, bool visible, Dictionary<string, string> roomData,
            Dictionary<string, string> joinData, Callback<Connection> successCallback)
        {
            if (!PlayerIO.rooms.TryGetValue(roomId, out Room room))
                PlayerIO.rooms[roomId] = room = new Room { type = roomType, visible = visible, data = roomData ?? new Dictionary<string, string>() };
            var conn = new Connection(room, roomId, userId);
            room.users.Add(conn);
            Host.Later(() => successCallback(conn));
        }
    }

    public class Connection
    {
        readonly Room room;
        readonly string roomId;
        internal readonly string userId;
        public event MessageReceivedEventHandler OnMessage;

        internal Connection(Room room, string roomId, string userId) { this.room = room; this.roomId = roomId; this.userId = userId; }

        void Deliver(Message m) { Host.Later(() => OnMessage?.Invoke(this, m)); }
        void ToOthers(Message m) { foreach (Connection c in room.users.Where(c => c != this)) c.Deliver(m); }

        /// <summary>The room server's side of each message type the game sends.</summary>
        public void Send(string type, params object[] args)
        {
            if (!room.users.Contains(this)) return;
            switch (type)
            {
                case "pos":
                    ToOthers(new Message("pos", new object[] { userId }.Concat(args).ToArray()));
                    break;
                case "shoot":
                    foreach (Connection c in room.users.Where(c => c.userId == (string)args[0])) c.Deliver(new Message("shoot", args[1], args[2]));
                    break;
                case "death":
                    string killer = (string)args[0];
                    if (killer != null) room.kills[killer] = room.kills.GetValueOrDefault(killer) + 1;
                    room.deaths[userId] = room.deaths.GetValueOrDefault(userId) + 1;
                    foreach (Connection c in room.users) c.Deliver(new Message("death", userId, killer));
                    break;
                case "stats":
                    foreach (Connection c in room.users)
                        Deliver(new Message("stats", c.userId, room.kills.GetValueOrDefault(c.userId), room.deaths.GetValueOrDefault(c.userId)));
                    break;
            }
        }

        public void Disconnect()
        {
            if (!room.users.Remove(this)) return;
            ToOthers(new Message("PlayerLeft", userId));
            if (room.users.Count == 0) PlayerIO.rooms.Remove(roomId);
        }
    }

    public class Message
    {
        readonly object[] values;
        public string Type { get; }
        public Message(string type, params object[] values) { Type = type; this.values = values; }
        public int GetInt(uint index) { return System.Convert.ToInt32(values[index]); }
        public float GetFloat(uint index) { return System.Convert.ToSingle(values[index]); }
        public string GetString(uint index) { return (string)values[index]; }
        public bool GetBoolean(uint index) { return (bool)values[index]; }
    }
}
