/*
 * Handles in-app purchase callbacks. A completed purchase looks up the coin amount for the product
 * id with GetCardSalary, adds it to the stored "playerXu" balance, records it under
 * "soTienNapCard", saves, and shows a reward notice. A failed purchase shows a message chosen by
 * the failure reason.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class CardChargeManager : MonoBehaviour {
    public UnityEngine.UI.Text TitleText;

    private int wrongNumber;
    private float timeWrong = -120f;
    private Parameters _parameter=new Parameters();

    void OnEnable()
    {
        // The title is reset on every enable, so any text set elsewhere does not survive
        // reopening.
        TitleText.text = "HACK XU";
    }
    /// <summary>
    /// iap
    /// </summary>
    public void PurchaseComplete(UnityEngine.Purchasing.Product product)
    {
        Debug.Log("Product ID: " + product.definition.id);
        // Read, add, write: each completion adds on top of the balance currently stored, so every
        // callback credits again.
        ObscuredPrefs.SetLong("playerXu", ObscuredPrefs.GetLong("playerXu") + _parameter.GetCardSalary(product.definition.id));
        // This key holds only the latest purchase amount, overwriting any earlier one; it is not a
        // running total.
        ObscuredPrefs.SetLong("soTienNapCard", _parameter.GetCardSalary(product.definition.id));
        ObscuredPrefs.Save();
        // "N0" with Const.CultureXu prints the amount with group separators and no decimals.
        NotiBoard.OpenNoti("Bạn được thưởng " + _parameter.GetCardSalary(product.definition.id).ToString("N0",Const.CultureXu)+ " Xu", "Ok");
    }

    public void PurchaseFailed(UnityEngine.Purchasing.Product product, UnityEngine.Purchasing.PurchaseFailureReason reason)
    {
        // A reason not matched by any case shows no notice at all.
        switch (reason)
        {
            case UnityEngine.Purchasing.PurchaseFailureReason.DuplicateTransaction:
                NotiBoard.OpenNoti("Giao dịch trùng lặp", "Hủy");
                break;
            case UnityEngine.Purchasing.PurchaseFailureReason.ExistingPurchasePending:
                NotiBoard.OpenNoti("Thanh toán đang chờ xử lý", "Hủy");
                break;
            case UnityEngine.Purchasing.PurchaseFailureReason.PaymentDeclined:
                NotiBoard.OpenNoti("Thanh toán gặp sự cố", "Hủy");
                break;
            case UnityEngine.Purchasing.PurchaseFailureReason.ProductUnavailable:
                NotiBoard.OpenNoti("Sản phẩm không tồn tại", "Hủy");
                break;
            case UnityEngine.Purchasing.PurchaseFailureReason.PurchasingUnavailable:
                NotiBoard.OpenNoti("Tính năng thanh toán hiện không khả dụng", "Hủy");
                break;
            case UnityEngine.Purchasing.PurchaseFailureReason.SignatureInvalid:
                NotiBoard.OpenNoti("Xác nhận đơn hàng thất bại", "Hủy");
                break;
            case UnityEngine.Purchasing.PurchaseFailureReason.Unknown:
                NotiBoard.OpenNoti("Lỗi không xác định", "Hủy");
                break;
            case UnityEngine.Purchasing.PurchaseFailureReason.UserCancelled:
                NotiBoard.OpenNoti("Thanh toán đã bị hủy bỏ", "Hủy");
                break;
        }
    }
}
