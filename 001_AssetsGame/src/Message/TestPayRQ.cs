/*
 * Payment request with three outcomes. If EnabledPay is off, it sets an error message and sends
 * nothing. In test builds it goes to the game server under code 671. Otherwise the amount, server
 * number and pay id are passed as strings to GamePay.StartPay, and no frame is sent.
 */
using Assets.Game;
using Assets.Game.Util;
using MsgPack.Serialization;
using UNet.Core;

namespace Assets.Game.Message
{
    public class TestPayRQ : Request
    {
        [MessagePackMember(3)]
        public int PayId { get; set; }

        [MessagePackMember(4)]
        public int Amount { get; set; }

        public override void Send(bool busy = true)
        {
            // Relies on GameUpdate having run Start, because GetInstance returns the instance set
            // there.
            if (!GameUpdate.GetInstance().EnabledPay)
            {
                GameRoot.Instance.ErrorInfo = "暂不开放";
                return;
            }
            Code = 671;
            if (GameUpdate.IsTest)
            {
                base.Send(busy);
                return;
            }
            //其他平台
            GamePay.GetInstance().StartPay(Amount.ToString(), ServerManager.SelectedServerNo, PayId.ToString());
        }
    }
}
