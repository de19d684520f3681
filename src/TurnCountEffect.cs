using UnityEngine;

/// <summary>
/// Turned off through EffectOff, which can be called by an animation event at the end of the
/// effect.
/// </summary>
public class TurnCountEffect : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void EffectOff()
    {
        gameObject.SetActive(false);
    }
}
