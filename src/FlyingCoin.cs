using UnityEngine;

/// <summary>
/// Đồng xu bay: lúc chia bài bay vào giữa bàn và nằm lại đó, lúc kết thúc bay tới người thắng
/// rồi biến mất.
/// </summary>
public class FlyingCoin : MonoBehaviour
{
    public void MoveTo(Vector3 viTri, float thoiGian, bool bienMatKhiToi)
    {
        iTween.MoveTo(gameObject, viTri, thoiGian);
        if (bienMatKhiToi)
        {
            Destroy(gameObject, thoiGian);
        }
    }
}
