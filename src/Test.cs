/*
 * Repeatedly creates test environments with AI players and logs running coin totals for each AI
 * class. Start launches a coroutine that, for each round, picks a random table size, then builds
 * ThongSoVanBai and an EnviromentTest. It adds that environment's aiXu results into dictionaries
 * keyed by the AI's type name and waits one frame before the next round. ThongSoVanBai and
 * ThongTinNguoiChoi are small holders: one for match settings, one for a player's coins, name and
 * avatar id.
 */
using Catte;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Test : MonoBehaviour
{
    [SerializeField]
    private int level;
    private EnviromentTest _enviroment;
    private ThongSoVanBai _thongSoVanBai;

    [SerializeField]
    private int soTienCuoc = 10;
    [SerializeField]
    private int soVanChoi = 1000;

    /// <summary>
    /// The two dictionaries share keys: this one holds summed coins, and m_aiLanChoi counts how
    /// many results were added for that class.
    /// </summary>
    private Dictionary<string, long> m_aiXu = new Dictionary<string, long>();
    private Dictionary<string, int> m_aiLanChoi = new Dictionary<string, int>();

    private void Start()
    {
        StartCoroutine(DauTruongSinhTu());
    }

    private IEnumerator DauTruongSinhTu()
    {
        for (int i = 0; i < soVanChoi; i++)
        {
            // Integer Range excludes its maximum, so each round has 2 to 8 players.
            int soNguoiChoi = UnityEngine.Random.Range(2, 9);
            _thongSoVanBai = new ThongSoVanBai(soNguoiChoi, soTienCuoc, level);
            _enviroment = new EnviromentTest(_thongSoVanBai);
            UpdateXu(_enviroment.aiXu, i);
            // Yields one frame between rounds so the whole loop does not run inside a single
            // frame.
            yield return null;
            Debug.Log("--------------Ket thuc van " + (i + 1) + "-" + soNguoiChoi + " nguoi choi------------------");
        }
    }

    private void UpdateXu(Dictionary<AIBase, long> aiXu, int indexVanBai)
    {
        foreach (var item in aiXu)
        {
            // Keyed by runtime type name, so several AIs of one class in the same round add into
            // one total and one count; for example, results of +50 and -20 add 30 to the total and
            // 2 to the count.
            string loai = item.Key.GetType().ToString();
            if (m_aiXu.ContainsKey(loai))
            {
                m_aiXu[loai] += item.Value;
                m_aiLanChoi[loai]++;
            }
            else
            {
                m_aiXu[loai] = item.Value;
                m_aiLanChoi[loai] = 1;
            }
        }
        foreach (var item in m_aiXu)
        {
            // Prints the cumulative total of every class seen so far after each round, not only
            // the classes in this round.
            Debug.Log("[" + indexVanBai + "]" + item.Key + ":" + item.Value + ":" + m_aiLanChoi[item.Key]);
        }
    }

}

public class ThongSoVanBai
{
    private int _level;
    /// <summary>
    /// These defaults apply only through the parameterless constructor: 4 players, bet 100, level
    /// 0.
    /// </summary>
    private int _soNguoiChoi = 4;
    private long _soTienCuoc = 100;
    public ThongSoVanBai()
    {
    }
    public ThongSoVanBai(int sn, long st, int lv)
    {
        this._soNguoiChoi = sn;
        this._soTienCuoc = st;
        this._level = lv;
    }

    public int SoNguoiChoi
    {
        get
        {
            return _soNguoiChoi;
        }
    }

    public long SoTienCuoc
    {
        get
        {
            return _soTienCuoc;
        }

    }

    public int Level
    {
        get { return _level; }
    }
}
public class ThongTinNguoiChoi
{
    public delegate void ThayDoiEventHandler(object sender, EventArgs e);
    private long _soXu = 0;
    private string _ten = string.Empty;
    private int _idAvt;

    public ThayDoiEventHandler ChangeHandler;

    public ThongTinNguoiChoi(long xu, string ten, int id)
    {
        _soXu = xu;
        _ten = ten;
        _idAvt = id;
    }

    public long SoXu
    {
        get { return _soXu; }
    }
    public string Ten
    {
        get
        {
            return _ten;
        }
        set
        {
            _ten = value;
            // Listeners are notified on every assignment, even when the value is unchanged; the
            // null-conditional invoke does nothing when no handler is attached.
            ChangeHandler?.Invoke(this, EventArgs.Empty);
        }
    }

    public int IdAvt
    {
        get
        {
            return _idAvt;
        }
        set
        {
            _idAvt = value;
            ChangeHandler?.Invoke(this, EventArgs.Empty);
        }
    }
    public void ThemXu(long value)
    {
        _soXu += value;
        // Clamped at zero, so a loss larger than the balance leaves 0; for example, 30 plus -50
        // gives 0.
        _soXu = _soXu < 0 ? 0 : _soXu;
        ChangeHandler?.Invoke(this, EventArgs.Empty);
    }

    public void SetXu(long value)
    {
        _soXu = value;
        _soXu = _soXu < 0 ? 0 : _soXu;
        ChangeHandler?.Invoke(this, EventArgs.Empty);
    }

}
