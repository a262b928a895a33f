/*
 * Declares two end kinds; BinhThuong is first and so is the default.
 */
using UnityEngine;

public enum KieuKetThuc { BinhThuong, AnTrang }
