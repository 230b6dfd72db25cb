using UnityEngine;

/// <summary>
/// Instance-style calls (rA.MoveRect(rB), sText.TruncateStringByWidth(...)) of Ex's static
/// helpers; Ex is a MonoBehaviour and cannot host extension methods itself.
/// </summary>
public static class ExExtensions {

    public static Rect AddRect(this Rect cA, Rect cB) {
        return Ex.AddRect(cA, cB);
    }

    public static Rect MoveRect(this Rect cA, Rect cB) {
        return Ex.MoveRect(cA, cB);
    }

    public static Rect MoveRect(this Rect cA, Vector2 vB) {
        return Ex.MoveRect(cA, vB);
    }

    public static Rect MoveRect(this Rect cA, Rect cB, Anchor iAnchor) {
        return Ex.MoveRect(cA, cB, iAnchor);
    }

    public static string TruncateStringByWidth(this string sStr, GUIStyle pStyle, float fWidth) {
        return Ex.TruncateStringByWidth(sStr, pStyle, fWidth);
    }
}
