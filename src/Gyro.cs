/*
 * Produces a view rotation from the device gyroscope or, when it cannot be enabled, mouse
 * movement, plus a yaw offset driven by GameRoot's horizontal joystick. Start enables the gyro and
 * builds a reference rotation from the attitude at that moment; each Update applies it, converts
 * the result, adds the yaw and stores it in GyroQuatReady along with two angles read through
 * GetLastAngV and GetLastAngH. In mouse mode pointer deltas build pitch and yaw quaternions
 * instead, and ReCalibrate makes the current device pose the new neutral.
 */
using UnityEngine;

public class Gyro : MonoBehaviour
{
    private readonly Quaternion baseIdentity = Quaternion.Euler(90, 0, 0);
    private const float lowPassFilterFactor = 0.2f;

    /// <summary>
    /// Reassigned in AttachGyro from Input.gyro.enabled; Update and the angle getters branch on it.
    /// </summary>
    private bool gyroEnabled = true;

    private Quaternion cameraBase = Quaternion.identity;
    private Quaternion calibration = Quaternion.identity;
    private Quaternion baseOrientation = Quaternion.Euler(90, 0, 0);
    private Quaternion baseOrientationRotationFix = Quaternion.identity;
    private Quaternion referanceRotation = Quaternion.identity;

    private bool Last_Init;
    private float Last_Ang_Up;
    private float Last_Ang_Right;
    private float Ang_Up;
    private float Ang_Right;
    private Quaternion Last_Quat;
    private float RotUp;
    private Quaternion GyroQuatH;
    private Quaternion GyroQuatV;
    private Quaternion GyroQuatReady;

    public Quaternion GetGyroQuatReady()
    {
        return GyroQuatReady;
    }
    public Quaternion GetGyroQuatH()
    {
        return GyroQuatH;
    }
    public Quaternion GetGyroQuatV()
    {
        return GyroQuatV;
    }
    /// <summary>
    /// In gyro mode Last_Ang_Up is in radians, turned into degrees and scaled by ten, so 0.1 rad
    /// gives about 57.3; in mouse mode it is returned raw and holds the pointer's x position in
    /// pixels.
    /// </summary>
    public float GetLastAngV()
    {
        if (gyroEnabled)
            return 57.29578f * Last_Ang_Up * 10.0f;
        else
            return Last_Ang_Up;
    }
    /// <summary>
    /// In mouse mode Last_Ang_Right holds the pointer's y position.
    /// </summary>
    public float GetLastAngH()
    {
        if (gyroEnabled)
            return 57.29578f * Last_Ang_Right * 10.0f;
        else
            return Last_Ang_Right;
    }
    protected void Start()
    {
        RotUp = 0.0f;
        Last_Init = false;
        AttachGyro();
        // GyroQuatH and GyroQuatV are reassigned only in mouse mode, so in gyro mode their getters
        // keep returning these values.
        GyroQuatH = new Quaternion();
        GyroQuatV = new Quaternion();
        GyroQuatReady = new Quaternion();
    }
    public void AddRotUpDec(float val)
    {
        RotUp += val;
    }
    protected void Update()
    {
        // The yaw offset grows by 80 degrees per second at full deflection: JoystickH of 1 for 0.5
        // s adds 40.
        RotUp += GameRoot.Instance.JoystickH * Time.deltaTime * 80.0f;
        if (gyroEnabled)
        {
            // referanceRotation cancels the starting or recalibrated attitude, then
            // ConvertRotation negates z and w.
            Quaternion Quat = ConvertRotation(referanceRotation * Input.gyro.attitude);

            Quat = Quaternion.AngleAxis(RotUp, Vector3.up) * Quat;

            // Two Atan2 angle extractions from the yawed quaternion, in radians.
            float Ang_U = Mathf.Atan2(2f * Quat.y * Quat.w - 2f * Quat.x * Quat.z, 1f - 2f * Quat.y * Quat.y - 2f * Quat.z * Quat.z);
            float Ang_H = Mathf.Atan2(2f * Quat.x * Quat.w - 2f * Quat.y * Quat.z, 1f - 2f * Quat.x * Quat.x - 2f * Quat.z * Quat.z);

            // Truncates toward zero to three decimals: 0.12387 becomes 0.123 and -0.12387 becomes
            // -0.123.
            Ang_H = (int)(Ang_H * 1000) / 1000.0f;
            Ang_U = (int)(Ang_U * 1000) / 1000.0f;
            // On the first frame the previous values are set to the current ones so the first
            // delta is zero.
            if (!Last_Init)
            {
                Ang_Right = 0.0f;
                Last_Ang_Right = Ang_H;
                Ang_Up = 0.0f;
                Last_Ang_Up = Ang_U;
                Last_Init = true;
            }
            Ang_Right -= (Last_Ang_Right - Ang_H)*3.0f;
            Ang_Up -= (Last_Ang_Up - Ang_U) * 3.0f;
            Last_Ang_Right = Ang_H;
            Last_Ang_Up = Ang_U;
            GyroQuatReady = Quat;
        }
        else
        {
            if (!Last_Init)
            {
                Ang_Right = 0.0f;
                Ang_Up = 0.0f;
                Last_Ang_Right = Input.mousePosition.y;
                Last_Ang_Up = Input.mousePosition.x;
                Last_Init = true;
            }
            // 500 pixels of pointer travel make one radian: moving up 100 pixels lowers Ang_Right
            // by 0.2, about 11.5 degrees of pitch, and moving right 100 pixels raises Ang_Up by
            // 0.2.
            Ang_Right += (Last_Ang_Right - Input.mousePosition.y) / 500.0f;
            Ang_Up -= (Last_Ang_Up - Input.mousePosition.x) / 500.0f;
            Last_Ang_Right = Input.mousePosition.y;
            Last_Ang_Up = Input.mousePosition.x;
            GyroQuatH = Quaternion.AngleAxis(57.29578f * Ang_Right, Vector3.right);
            GyroQuatV = Quaternion.AngleAxis(57.29578f * Ang_Up + RotUp, Vector3.up);
            // Applied to a vector, the yaw rotation acts first and the pitch second.
            GyroQuatReady = GyroQuatH * GyroQuatV;
        }
    }

    public void ReCalibrate()
    {
        RotUp = 0;
        Ang_Up = 0.0f;
        Ang_Right = 0.0f;
        ResetBaseOrientation();
        // The reference becomes the inverse of the current attitude, so this pose maps to identity
        // before conversion; unlike RecalculateReferenceRotation, baseOrientation and calibration
        // play no part.
        referanceRotation = Quaternion.Inverse(Input.gyro.attitude);
    }

    private void AttachGyro()
    {
        // The read-back decides the mode: if the gyroscope could not be enabled, Update uses mouse
        // input.
        Input.gyro.enabled = true;

        if (Input.gyro.enabled)
        {
            gyroEnabled = true;
            ResetBaseOrientation();
            // baseOrientation and calibration must be set before RecalculateReferenceRotation
            // combines them.
            UpdateCalibration(false);
            UpdateCameraBaseRotation(false);
            RecalculateReferenceRotation();
        }
        else
        {
            gyroEnabled = false;
        }
    }
    private void DetachGyro()
    {
        gyroEnabled = false;
    }
    private void UpdateCalibration(bool onlyHorizontal)
    {
        if (onlyHorizontal)
        {
            // The negated camera forward, rotated by the attitude, is flattened onto the x-y
            // plane, and calibration becomes the rotation from the fixed up vector to it; a zero
            // vector falls back to identity.
            var fw = (Input.gyro.attitude) * (-Camera.main.transform.forward);
            fw.z = 0;
            if (fw == Vector3.zero)
            {
                calibration = Quaternion.identity;
            }
            else
            {
                calibration = (Quaternion.FromToRotation(baseOrientationRotationFix * Vector3.up, fw));
            }
        }
        else
        {
            calibration = Input.gyro.attitude;
        }
    }
    private void UpdateCameraBaseRotation(bool onlyHorizontal)
    {
        if (onlyHorizontal)
        {
            // Flattening the camera forward onto the horizontal plane makes cameraBase remove only
            // pitch; looking straight up or down gives a zero vector and identity.
            var fw = Camera.main.transform.forward;
            fw.y = 0;
            if (fw == Vector3.zero)
            {
                cameraBase = Quaternion.identity;
            }
            else
            {
                cameraBase = Quaternion.FromToRotation(Camera.main.transform.forward, fw);
            }
        }
        else
        {
            cameraBase = Camera.main.transform.rotation;
        }
    }

    private static Quaternion ConvertRotation(Quaternion q)
    {
        return new Quaternion(q.x, q.y, -q.z, -q.w);
    }
    private Quaternion GetRotFix()
    {
        return Quaternion.identity;
    }
    private void ResetBaseOrientation()
    {
        baseOrientationRotationFix = GetRotFix();
        baseOrientation = baseOrientationRotationFix * baseIdentity;
    }
    private void RecalculateReferenceRotation()
    {
        // With calibration equal to the starting attitude, this reference times that attitude
        // leaves the inverse of baseOrientation, a -90 degree turn about x.
        referanceRotation = Quaternion.Inverse(baseOrientation) * Quaternion.Inverse(calibration);
    }
}
