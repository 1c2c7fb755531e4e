/*
 * Builds Unity TRS matrices from a transform or from position, Euler angles and scale, and maps a
 * point through a matrix.
 */
using UnityEngine;

public static class Matrix_Utility {

    public static Matrix4x4 GetMatrix(Vector3 position, Vector3 rotation, Vector3 scale) {
        return Matrix4x4.TRS(position, Quaternion.Euler(rotation.x, rotation.y, rotation.z), scale);
    }

    public static Matrix4x4 GetMatrix(Transform trans) {
        return Matrix4x4.TRS(trans.position, trans.rotation, trans.localScale);
    }

    public static Vector3 GetPointPos(Vector3 point, Matrix4x4 matrix) {
        return matrix.MultiplyPoint3x4(point);
    }
}
