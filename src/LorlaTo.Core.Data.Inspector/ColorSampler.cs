/*
 * Hands out colors from a fixed palette in round-robin order. The palette and the cursor are
 * static, so every caller in the process shares one sequence. Consecutive calls receive
 * neighbouring entries, and after the last entry the sequence starts again from the first.
 */
namespace LorlaTo.Core.Data.Inspector
{
    internal static class ColorSampler
    {
        /// <summary>
        /// Built once in the static constructor and never modified afterwards; its length is the
        /// period after which GetNextColor repeats.
        /// </summary>
        private static readonly Color[] s_Colors;
        /// <summary>
        /// Index of the next palette entry to hand out; it only ever grows, and the modulo in
        /// GetNextColor maps it back into the array.
        /// </summary>
        private static int s_Current;

        /// <summary>
        /// Runs once before the class is first used, so the palette is in place before GetNextColor
        /// reads it.
        /// </summary>
        static ColorSampler()
        {
            s_Colors = new[]
            {
                Color.Create(27, 253, 255),
                Color.Create(124, 77, 255),
                Color.Create(224, 64, 251),
                Color.Create(255, 64, 129),
                Color.Create(255, 82, 82),
                Color.Create(255, 110, 64),
                Color.Create(255, 171, 64),
                Color.Create(255, 218, 36),
                Color.Create(225, 242, 60),
                Color.Create(170, 245, 86),
                Color.Create(105, 240, 174),
                Color.Create(97, 248, 211),
                Color.Create(65, 196, 255),
                Color.Create(0, 229, 255),
                Color.Create(101, 30, 255),
                Color.Create(212, 58, 249),
                Color.Create(245, 40, 86),
                Color.Create(255, 39, 67),
                Color.Create(255, 62, 0),
                Color.Create(255, 144, 0),
                Color.Create(255, 196, 0),
                Color.Create(191, 247, 0),
                Color.Create(112, 244, 0),
                Color.Create(7, 229, 119),
                Color.Create(28, 233, 182),
                Color.Create(0, 176, 255),
                Color.Create(2, 184, 211),
                Color.Create(98, 2, 234),
                Color.Create(169, 56, 255),
                Color.Create(197, 33, 98),
                Color.Create(213, 29, 0),
                Color.Create(220, 43, 2),
                Color.Create(255, 109, 1),
                Color.Create(255, 170, 2),
                Color.Create(174, 234, 0),
                Color.Create(101, 221, 23),
                Color.Create(0, 200, 83),
                Color.Create(0, 191, 165),
                Color.Create(0, 145, 234),
                Color.Create(77, 207, 225),
                Color.Create(126, 87, 194),
                Color.Create(209, 116, 231),
                Color.Create(239, 98, 146),
                Color.Create(229, 115, 115),
                Color.Create(255, 112, 67),
                Color.Create(255, 167, 37),
                Color.Create(255, 202, 39),
                Color.Create(220, 230, 117),
                Color.Create(174, 213, 129),
                Color.Create(129, 199, 132),
                Color.Create(129, 203, 195),
                Color.Create(80, 195, 247),
                Color.Create(39, 197, 218),
                Color.Create(103, 58, 182),
                Color.Create(181, 102, 199),
                Color.Create(236, 63, 122),
                Color.Create(239, 83, 80),
                Color.Create(255, 87, 34),
                Color.Create(255, 152, 0),
                Color.Create(255, 193, 4),
                Color.Create(212, 225, 88),
                Color.Create(156, 203, 101),
                Color.Create(102, 187, 106),
                Color.Create(77, 181, 172),
                Color.Create(42, 181, 246),
                Color.Create(6, 187, 212),
                Color.Create(94, 53, 177),
                Color.Create(156, 39, 176),
                Color.Create(233, 38, 99),
                Color.Create(244, 68, 54),
                Color.Create(244, 82, 30),
                Color.Create(251, 140, 1),
                Color.Create(255, 179, 2),
                Color.Create(205, 220, 56),
                Color.Create(139, 195, 74),
                Color.Create(75, 175, 80),
                Color.Create(37, 166, 154),
                Color.Create(3, 169, 244),
                Color.Create(2, 172, 193),
                Color.Create(81, 45, 168),
                Color.Create(142, 37, 170),
                Color.Create(215, 34, 96),
                Color.Create(229, 57, 52),
                Color.Create(230, 74, 25),
                Color.Create(245, 124, 0),
                Color.Create(255, 160, 1),
                Color.Create(192, 202, 50),
                Color.Create(124, 178, 66),
                Color.Create(67, 160, 72),
                Color.Create(0, 137, 123),
                Color.Create(4, 155, 229),
                Color.Create(0, 151, 167),
                Color.Create(69, 39, 160),
                Color.Create(123, 33, 162),
                Color.Create(193, 31, 91),
                Color.Create(210, 46, 46),
                Color.Create(216, 67, 20),
                Color.Create(239, 108, 0),
                Color.Create(255, 143, 0),
                Color.Create(175, 180, 42),
                Color.Create(105, 159, 56),
                Color.Create(56, 142, 60),
                Color.Create(0, 121, 107),
                Color.Create(2, 136, 209)
            };
            // Starting at zero makes the first call return the first palette entry.
            s_Current = 0;
        }

        /// <summary>
        /// The post-increment returns the entry at the old cursor and then advances it: with the
        /// cursor at 0 the call returns s_Colors[0] and leaves the cursor at 1. Once the cursor
        /// equals the palette length L, the index L % L = 0 wraps back to the start. The result
        /// depends only on how many calls came before, from any caller.
        /// </summary>
        public static Color GetNextColor()
        {
            return s_Colors[s_Current++%s_Colors.Length];
        }
    }
}
