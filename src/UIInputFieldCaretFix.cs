using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// impliment iptr onselect class
[RequireComponent(typeof(InputField))]
public class UIInputFieldCaretFix : MonoBehaviour, ISelectHandler
{
    private InputField _inputField;

    private InputField inputField
    {
        get
        {
            if (_inputField == null)
            {
                _inputField = GetComponent<InputField>();
            }
            return _inputField;
        }
    }

    // when the InputField is selected...
    public void OnSelect(BaseEventData eventData)
    {
        // set the text so we dont lose it when we activate the fields text objects
        string curText = inputField.text;
        // Changing the text forces the field to rebuild; a space is used so the change registers
        // even when the text is empty.
        inputField.text = " ";

        // rebuild caret by forcing canvas update
        inputField.Rebuild(CanvasUpdate.Layout);

        // replace back
        inputField.text = curText;
    }
}
