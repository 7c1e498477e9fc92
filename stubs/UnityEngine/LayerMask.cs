// Stand-in for UnityEngine's LayerMask: a bit mask of layers, and the layer names the game uses
// ("Default" 0, "UI" 5, "POP" 8, "POPFRONT" 9, "BUSY" 10) (not Unity's code).
namespace UnityEngine
{
    public struct LayerMask
    {
        private int mask;

        public int value
        {
            get { return mask; }
            set { mask = value; }
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask m;
            m.mask = intVal;
            return m;
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.mask;
        }

        /// <summary>The layer's number, or -1 for a name that is not a layer.</summary>
        public static int NameToLayer(string layerName)
        {
            switch (layerName)
            {
                case "Default":
                    return 0;
                case "UI":
                    return 5;
                case "POP":
                    return 8;
                case "POPFRONT":
                    return 9;
                case "BUSY":
                    return 10;
                default:
                    return -1;
            }
        }
    }
}
