namespace SelbeDor
{
    public static class CommonMethods
    {
        /// <summary>
        /// The order as two digits, as labels sort: 0 gives "00", 2 gives "02".
        /// </summary>
        public static string GetSelbeDorOrder(int order)
        {
            return order.ToString("00");
        }
    }
}
