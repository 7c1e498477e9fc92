/*
 * Base for the request classes. Subclasses set Code and add MessagePack members from index 3
 * onward. Send serializes the object into a framed byte array for UNetClient.
 */
using System.Linq;
using Assets.Game.Util;
using UNet.Core;
using MsgPack.Serialization;

namespace Assets.Game.Message
{
    /// <summary>
    /// 请求数据基类
    /// </summary>
    public abstract class Request
    {
        protected Request()
        {
        }

        /// <summary>
        /// Starts at 0, and every subclass assigns it before calling base.Send, which reads it into
        /// the header.
        /// </summary>
        protected short Code;

        [MessagePackMember(0)]
        public string Token { get; set; }

        [MessagePackMember(1)]
        public string Account { get; set; }

        [MessagePackMember(2)]
        public string SessionId { get; set; }

        /// <summary>
        /// 发送数据
        /// </summary>
        /// <param name="busy">是否显示loading</param>
        public virtual void Send(bool busy = true)
        {
            SessionId = GameRoot.Instance.SessionId;
            Token = GameRoot.Instance.Token;
            Account = GameRoot.Instance.Account;
            if (busy)
            {
                GameRoot.Instance.CurLayer = "BUSY";
            }
            byte[] bytes = SerializerHelper.Serialize(this);
            // The frame is a 4-byte length, then the 2-byte code, then the payload. The length
            // counts the code plus the payload: a 30-byte payload gives 32, in a 36-byte frame.
            byte[] header1 = ((int)(bytes.Length + 2)).IntToByteArray();
            byte[] header2 = Code.ShortToByteArray();
            byte[] header = header1.Concat(header2).ToArray();
            byte[] all = header.Concat(bytes).ToArray();
            
            UNetClient.Send(all);

            // The busy layer is set before sending, and the loading display is shown only after
            // the bytes go out.
            if (!busy)
            {
                return;
            }
            GameRoot.Instance.ShowLoading();
        }
    }
}
