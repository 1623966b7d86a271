using System;

namespace AssetsCore
{
    /// <summary>
    /// Глобальная шина сообщений: подписчики получают имя сообщения синхронно, данные лежат в Data
    /// </summary>
    public static class MessageSystem
    {
        public static event Action<string> OnMessage;

        /// <summary>
        /// Имя текущего сообщения
        /// </summary>
        public static string Message { get; private set; }

        /// <summary>
        /// Данные текущего сообщения
        /// </summary>
        public static object Data { get; private set; }

        public static void Send(string msg, object data = null)
        {
            // A message sent from a handler must not leave its data behind for the outer one.
            string message = Message;
            object previous = Data;
            Message = msg;
            Data = data;
            try
            {
                if (OnMessage != null)
                {
                    OnMessage(msg);
                }
            }
            finally
            {
                Message = message;
                Data = previous;
            }
        }
    }
}
