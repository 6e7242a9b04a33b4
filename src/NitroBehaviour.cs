using UnityEngine;
using VELVADOR.RGK;

/// <summary>
/// Nitro of the player car: while the button is held and nitro is left, pushes the car forward by
/// Power and drains one unit a second; otherwise refills at NitroRefillSpeed up to NitroLevel.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class NitroBehaviour : MonoBehaviour
{
    public float NitroLevel = 5f;
    public float NitroLeft;
    public float Power;
    public float NitroRefillSpeed = 1f;

    private bool isPushed;
    private Rigidbody cachedRigidbody;
    private AdvancedAudio advancedAudio;

    void Awake()
    {
        cachedRigidbody = GetComponent<Rigidbody>();
        NitroLeft = NitroLevel;
    }

    void FixedUpdate()
    {
        bool isUsing = isPushed && NitroLeft > 0f;
        if (isUsing)
        {
            cachedRigidbody.AddForce(transform.forward * Power);
            NitroLeft = Mathf.Max(0f, NitroLeft - Time.deltaTime);
        }
        else if (!isPushed)
        {
            NitroLeft = Mathf.Min(NitroLevel, NitroLeft + NitroRefillSpeed * Time.deltaTime);
        }

        if (advancedAudio != null)
        {
            advancedAudio.ApplyNitro(isUsing);
        }
    }

    public void PushedNitroButton()
    {
        isPushed = true;
    }

    public void ReleasedNitroButton()
    {
        isPushed = false;
    }

    public void SetAudio(AdvancedAudio audio)
    {
        advancedAudio = audio;
    }
}
