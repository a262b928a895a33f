using UnityEngine;

public enum TypeLeader { MyRank, Top };
