namespace Catte
{
    /// <summary>
    /// Lượt đánh của một người chơi: lá bài và cách đánh.
    /// </summary>
    public struct HitCard
    {
        public int laBai;
        public ActionHit actionHit;
    }
}
