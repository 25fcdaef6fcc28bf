/*
 * Holds the status code and remaining time behind the minigame countdown.
 */
using UnityEngine;

[SelectionBase]
public class TaiXiuMatchDetail {
    public int matchStatus;
    public int timeRemain;
}
