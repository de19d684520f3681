// What an inspector-set OnClick entry does: calls a method of a component in the object's own
// hierarchy, so a copy made by Instantiate calls its own copy.
using UnityEngine;
using UnityEngine.UI;

public class InspectorCall : MonoBehaviour
{
    [SerializeField] public Component target;
    [SerializeField] public string method;

    void Awake()
    {
        var button = GetComponent<Button>();
        button.onClick = new Button.ButtonClickedEvent();
        button.onClick.AddListener(() => target.GetType().GetMethod(method).Invoke(target, null));
    }
}
