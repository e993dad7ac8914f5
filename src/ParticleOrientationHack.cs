/*
 * Keeps two particle systems aligned with a possibly mirrored object. Each frame, both get the
 * editor particle's starting local rotation, turned 180 degrees about x when this object's y scale
 * is -1, so their emission flips with the object.
 */
using UnityEngine;

public class ParticleOrientationHack : MonoBehaviour
{
    public ParticleSystem editorParticule;
    public ParticleSystem gameParticule;

    Vector3 mInitialAngle;

    // Use this for initialization
    void Start()
    {
        mInitialAngle = editorParticule.gameObject.transform.localRotation.eulerAngles;
    }

    // Update is called once per frame
    void Update()
    {
        if (editorParticule != null && gameParticule != null)
        {
            Vector3 rotation_angle = mInitialAngle;

            if (Mathf.Approximately(gameObject.transform.localScale.y, -1))
            {
                rotation_angle.x = rotation_angle.x + 180;
            }

            editorParticule.gameObject.transform.localRotation = Quaternion.Euler(rotation_angle);
            gameParticule.gameObject.transform.localRotation = Quaternion.Euler(rotation_angle);
        }
    }
}
