// Stands in for the gotye chat SDK: an in-process chat service (login, rooms, messages); voice has no device, so recording yields an empty audio message.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace gotye
{
    public enum GotyeStatusCode { CodeOK = 0, CodeWaitingCallback = 1, CodeNotLoginYet = 2, CodeNotInRoom = 3, CodeInvalidArgument = 4 }

    public enum GotyeMessageType { Text = 0, Image = 1, Audio = 2 }

    public enum GotyeWhineMode { GotyeWhineModeDefault = 0 }

    public class GotyeChatTarget
    {
        public long ID { get; protected set; }
        public string Name { get; protected set; }
    }

    public class GotyeRoom : GotyeChatTarget
    {
        public GotyeRoom(long id) { ID = id; Name = id.ToString(); }
    }

    public class GotyeUser : GotyeChatTarget
    {
        public GotyeUser(string name) { Name = name; }
    }

    public class GotyeMedia
    {
        /// <summary>Length of the recording in milliseconds.</summary>
        public int Duration { get; internal set; }
    }

    public class GotyeMessage
    {
        public long Id { get; internal set; }
        /// <summary>Unix time in seconds when the service took the message.</summary>
        public long Date { get; internal set; }
        public GotyeMessageType Type { get; internal set; }
        public string Text { get; internal set; }
        public GotyeUser Sender { get; internal set; }
        public GotyeChatTarget Receiver { get; internal set; }
        public GotyeMedia Media { get; internal set; }

        public static GotyeMessage CreateTextMessage(GotyeChatTarget receiver, string text)
        {
            return new GotyeMessage { Type = GotyeMessageType.Text, Receiver = receiver, Text = text ?? "", Media = new GotyeMedia() };
        }

        internal GotyeMessage Copy()
        {
            return (GotyeMessage)MemberwiseClone();
        }
    }

    /// <summary>The callbacks of the chat service.</summary>
    public interface GotyeListener
    {
        void onLogin(GotyeStatusCode code, GotyeUser user);
        void onEnterRoom(GotyeStatusCode code, GotyeRoom room);
        void onGetMessageList(GotyeStatusCode code, List<GotyeMessage> list);
        void onSendMessage(GotyeStatusCode code, GotyeMessage message);
        void onReceiveMessage(GotyeMessage message);
        void onStartTalk(GotyeStatusCode code, GotyeChatTarget target, bool isRealTime);
        void onStopTalk(GotyeStatusCode code, bool isVoiceReal, GotyeMessage message);
        void onDownloadMediaInMessage(GotyeStatusCode code, GotyeMessage message);
        void onPlayStart(GotyeStatusCode code, GotyeMessage message);
        void onPlayStop();
        void onAddBlocked(GotyeStatusCode code, GotyeUser user);
    }

    /// <summary>A script that hears the chat service; every callback does nothing until overridden.</summary>
    public class GotyeMonoBehaviour : MonoBehaviour, GotyeListener
    {
        public void Start() { }

        public virtual void onLogin(GotyeStatusCode code, GotyeUser user) { }
        public virtual void onEnterRoom(GotyeStatusCode code, GotyeRoom room) { }
        public virtual void onGetMessageList(GotyeStatusCode code, List<GotyeMessage> list) { }
        public virtual void onSendMessage(GotyeStatusCode code, GotyeMessage message) { }
        public virtual void onReceiveMessage(GotyeMessage message) { }
        public virtual void onStartTalk(GotyeStatusCode code, GotyeChatTarget target, bool isRealTime) { }
        public virtual void onStopTalk(GotyeStatusCode code, bool isVoiceReal, GotyeMessage message) { }
        public virtual void onDownloadMediaInMessage(GotyeStatusCode code, GotyeMessage message) { }
        public virtual void onPlayStart(GotyeStatusCode code, GotyeMessage message) { }
        public virtual void onPlayStop() { }
        public virtual void onAddBlocked(GotyeStatusCode code, GotyeUser user) { }
    }

    /// <summary>The chat service. Callbacks go to the added listeners on the next frame.</summary>
    public class GotyeAPI
    {
        private static GotyeAPI instance;
        /// <summary>Messages of each room, oldest first; rooms live as long as the process.</summary>
        private static readonly Dictionary<long, List<GotyeMessage>> rooms = new Dictionary<long, List<GotyeMessage>>();
        private static long nextMessageId;

        private readonly List<GotyeListener> listeners = new List<GotyeListener>();
        private readonly HashSet<long> entered = new HashSet<long>();
        private GotyeUser user;
        private GotyeChatTarget activeSession;
        private GotyeChatTarget talkTarget;
        private bool talkRealTime;
        private float talkStart;
        private int talkMax;
        private GotyeMessage playing;

        public static GotyeAPI GetInstance() { return instance ?? (instance = new GotyeAPI()); }

        public void AddListener(GotyeListener listener)
        {
            if (listener != null && !listeners.Contains(listener)) listeners.Add(listener);
        }

        private void Answer(Action<GotyeListener> callback)
        {
            EngineHost.Post(() =>
            {
                foreach (var l in listeners.ToArray())
                {
                    if (l is UnityEngine.Object o && o == null) continue;
                    try { callback(l); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            });
        }

        public GotyeStatusCode Login(string username, string password = null)
        {
            if (string.IsNullOrEmpty(username)) return GotyeStatusCode.CodeInvalidArgument;
            user = new GotyeUser(username);
            var u = user;
            Answer(l => l.onLogin(GotyeStatusCode.CodeOK, u));
            return GotyeStatusCode.CodeWaitingCallback;
        }

        public GotyeStatusCode Logout()
        {
            user = null;
            entered.Clear();
            activeSession = null;
            talkTarget = null;
            playing = null;
            return GotyeStatusCode.CodeOK;
        }

        public GotyeStatusCode EnterRoom(GotyeRoom room)
        {
            if (user == null) return GotyeStatusCode.CodeNotLoginYet;
            lock (rooms) if (!rooms.ContainsKey(room.ID)) rooms[room.ID] = new List<GotyeMessage>();
            entered.Add(room.ID);
            Answer(l => l.onEnterRoom(GotyeStatusCode.CodeOK, room));
            return GotyeStatusCode.CodeWaitingCallback;
        }

        public void ActiveSession(GotyeChatTarget target) { activeSession = target; }

        /// <summary>Returns the room's messages oldest first; with more, also answers onGetMessageList
        /// with them newest first, as history is paged back from the latest.</summary>
        public List<GotyeMessage> GetMessageList(GotyeChatTarget target, bool more)
        {
            List<GotyeMessage> list;
            lock (rooms) list = target != null && rooms.TryGetValue(target.ID, out var held) ? held.ToList() : new List<GotyeMessage>();
            if (more)
            {
                var code = user == null ? GotyeStatusCode.CodeNotLoginYet : GotyeStatusCode.CodeOK;
                var page = code == GotyeStatusCode.CodeOK ? Enumerable.Reverse(list).ToList() : null;
                Answer(l => l.onGetMessageList(code, page));
            }
            return list;
        }

        /// <summary>Sends a text or audio message to an entered room and keeps it in the room's list:
        /// the sender hears onSendMessage with the message as the service sends it on (sender, room,
        /// date, id). onReceiveMessage is for other members' messages, and this process holds only
        /// the one signed-in user, so the sender's own message does not come back through it.</summary>
        public GotyeStatusCode SendMessage(GotyeMessage message)
        {
            if (message == null || message.Receiver == null) return GotyeStatusCode.CodeInvalidArgument;
            if (user == null || !entered.Contains(message.Receiver.ID))
            {
                var failed = user == null ? GotyeStatusCode.CodeNotLoginYet : GotyeStatusCode.CodeNotInRoom;
                Answer(l => l.onSendMessage(failed, message));
                return failed;
            }
            var sent = message.Copy();
            sent.Sender = user;
            sent.Receiver = new GotyeRoom(message.Receiver.ID);
            sent.Date = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            sent.Media = new GotyeMedia { Duration = message.Media != null ? message.Media.Duration : 0 };
            lock (rooms)
            {
                sent.Id = ++nextMessageId;
                rooms[sent.Receiver.ID].Add(sent);
            }
            Answer(l => l.onSendMessage(GotyeStatusCode.CodeOK, sent));
            return GotyeStatusCode.CodeWaitingCallback;
        }

        public GotyeStatusCode StartTalk(GotyeChatTarget target, GotyeWhineMode mode, bool realtime, int maxDuration)
        {
            if (user == null) return GotyeStatusCode.CodeNotLoginYet;
            if (target == null) return GotyeStatusCode.CodeInvalidArgument;
            talkTarget = target;
            talkRealTime = realtime;
            talkStart = Time.time;
            talkMax = maxDuration;
            Answer(l => l.onStartTalk(GotyeStatusCode.CodeOK, target, realtime));
            return GotyeStatusCode.CodeOK;
        }

        /// <summary>Ends the recording: an audio message with no sound data, its duration the
        /// recording time (at most the StartTalk maximum), to be sent by the caller.</summary>
        public GotyeStatusCode StopTalk()
        {
            if (talkTarget == null) return GotyeStatusCode.CodeOK;
            int ms = (int)Math.Round((Time.time - talkStart) * 1000f);
            var message = new GotyeMessage
            {
                Type = GotyeMessageType.Audio,
                Receiver = talkTarget,
                Text = "",
                Media = new GotyeMedia { Duration = Math.Max(0, talkMax > 0 ? Math.Min(ms, talkMax) : ms) },
            };
            bool realtime = talkRealTime;
            talkTarget = null;
            Answer(l => l.onStopTalk(GotyeStatusCode.CodeOK, realtime, message));
            return GotyeStatusCode.CodeOK;
        }

        public GotyeStatusCode DownloadMediaInMessage(GotyeMessage message)
        {
            if (message == null) return GotyeStatusCode.CodeInvalidArgument;
            Answer(l => l.onDownloadMediaInMessage(GotyeStatusCode.CodeOK, message));
            return GotyeStatusCode.CodeWaitingCallback;
        }

        /// <summary>Plays a message: onPlayStart, then, as there is no sound to play, onPlayStop.</summary>
        public GotyeStatusCode PlayMessage(GotyeMessage message)
        {
            if (message == null) return GotyeStatusCode.CodeInvalidArgument;
            playing = message;
            Answer(l => l.onPlayStart(GotyeStatusCode.CodeOK, message));
            EngineHost.Post(() =>
            {
                if (playing != message) return;
                playing = null;
                Answer(l => l.onPlayStop());
            });
            return GotyeStatusCode.CodeOK;
        }

        public void StopPlay()
        {
            if (playing == null) return;
            playing = null;
            Answer(l => l.onPlayStop());
        }
    }
}
