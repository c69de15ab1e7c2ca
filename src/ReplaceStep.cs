using UnityEngine;

/// <summary>
/// Plain step with no behaviour beyond what BaseGameStep gives it.
/// </summary>
public class ReplaceStep : BaseGameStep
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
