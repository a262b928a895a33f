/*
 * Declares two sort kinds; TangDan is first and therefore the default.
 */
using UnityEngine;

public enum LoaiSort { TangDan, Phom }
