using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;


/// <summary>
/// Passes each pointer event on to the UnityEvent set in the Inspector; event data is not sent on.
/// </summary>
public class GUIEvent : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler {
	public UnityEvent eventBeginDrag;		///< ドラッグ開始
	public UnityEvent eventDrag;			///< ドラッグ
	public UnityEvent eventEndDrag;			///< ドラッグ終了
	public UnityEvent eventPointerEnter;	///< ポインター入った
	public UnityEvent eventPointerExit;		///< ポインター出た
	public UnityEvent eventPointerDown;		///< ポインター押した
	public UnityEvent eventPointerUp;		///< 指離した

	/// <summary>
	/// ドラッグ開始時のイベントを登録。
	/// </summary>
	/// <param name="ped">Ped.</param>
	public void OnBeginDrag(PointerEventData ped) {
		// Fields left unset in code and not serialized would be null here.
		eventBeginDrag.Invoke();
	}

	/// <summary>
	/// ドラッグ時のイベントを登録。
	/// </summary>
	/// <param name="ped">Ped.</param>
	public void OnDrag(PointerEventData ped) {
		eventDrag.Invoke();
	}

	/// <summary>
	/// ドラッグ終了
	/// </summary>
	/// <param name="ped">Ped.</param>
	public void OnEndDrag(PointerEventData ped) {
		eventEndDrag.Invoke();
	}

	/// <summary>
	/// マウスカーソル入出
	/// </summary>
	/// <param name="ped">Ped.</param>
	public void OnPointerEnter(PointerEventData ped) {
		eventPointerEnter.Invoke();
	}

	/// <summary>
	/// マウスカーソル出た
	/// </summary>
	/// <param name="ped">Ped.</param>
	public void OnPointerExit(PointerEventData ped) {
		eventPointerExit.Invoke();
	}

		/// <summary>
		/// ポインター押した.
		/// </summary>
	/// <param name="ped">Ped.</param>
	public void OnPointerDown(PointerEventData ped) {
		eventPointerDown.Invoke();
	}

		/// <summary>
		/// ポインター離した.
		/// </summary>
	/// <param name="ped">Ped.</param>
	public void OnPointerUp(PointerEventData ped) {
		eventPointerUp.Invoke();
	}
}
