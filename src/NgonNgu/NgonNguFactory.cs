namespace Catte.NgonNgu
{
    /// <summary>
    /// Nhãn chữ cho các màn hình, bằng tiếng Việt như mọi chữ khác của game.
    /// </summary>
    public class NgonNguFactory
    {
        private static NgonNguFactory _instance;

        public static NgonNguFactory Instance
        {
            get
            {
                // Built on first read of Instance; it holds no state, since every label is a fixed
                // literal.
                if (_instance == null)
                {
                    _instance = new NgonNguFactory();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Labels are returned as written, with no lookup, so a new label means a new property
        /// here.
        /// </summary>
        public string Dealer { get { return "Chia Bài"; } }
        public string WatchVideo { get { return "Xem Video"; } }
        public string Purchase { get { return "Nạp Thẻ"; } }
        public string MakeMoney { get { return "Kiếm Xu"; } }
        public string NoteDealer { get { return "Vuốt chia hết bộ bài để nhận"; } }
        public string Currency { get { return "Xu"; } }
        public string WasRewarded { get { return "Bạn được thưởng"; } }
        public string AgainQuestion { get { return "Bạn có muốn chia tiếp"; } }
        public string Again { get { return "Chia tiếp"; } }
        public string NoAgain { get { return "Thôi"; } }
        public string TienLenName { get { return "Tiến Lên"; } }
        public string PhomName { get { return "Phỏm"; } }
        public string BinhName { get { return "Mậu Binh"; } }
    }
}
