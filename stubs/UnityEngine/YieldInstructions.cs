// Stand-in for UnityEngine's YieldInstruction, WaitForSeconds and Coroutine: values a coroutine
// yields or StartCoroutine returns (not Unity's code).
namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal Coroutine()
        {
        }
    }
}
