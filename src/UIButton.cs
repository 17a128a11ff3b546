using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Touch button whose inputValue ramps toward 1 while held and back toward 0 when released, so
/// input eases in and out.
/// </summary>
public class UIButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

	public float inputValue;
	public float inputSensitivity = 1.5f; // The sensitivity of the button (how fast can it respond to player pressing it)
	public bool buttonPressed;  // Check if player is pressing the button

    public void ResetButton(){
        inputValue = 0f;
        buttonPressed = false;
    }

	public void OnPointerDown (PointerEventData eventData) {
		buttonPressed = true;
	}

	public void OnPointerUp (PointerEventData eventData) {
		buttonPressed = false;
	}

	void Update() {
		if (buttonPressed) {
			// At the default sensitivity of 1.5, a full press reaches 1 after about 0.67 seconds.
			inputValue += Time.deltaTime * inputSensitivity;
		} else {
			inputValue -= Time.deltaTime * inputSensitivity;
		}
		// Make sure the value of this button is always between 0 and 1
		inputValue = Mathf.Clamp(inputValue, 0f, 1f);
	}
}
