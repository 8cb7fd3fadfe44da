// Stand-in for TIApi's MCGD colour data (TIApi.MCGD.Data): the chromaticity of the four colours.
namespace TIApi.MCGD
{
    /// <summary>
    /// The x/y chromaticity values of one MCGD colour calibration file.
    /// </summary>
    public struct Data
    {
        public float red_x;
        public float red_y;
        public float green_x;
        public float green_y;
        public float blue_x;
        public float blue_y;
        public float white_x;
        public float white_y;
    }
}
