/*
 * A panel opened by notifications, whose buttons, labels and images can be refilled from the
 * event. A NotificationEvent with this panel's exact ID optionally rewrites content through Choice
 * and then shows the panel, which also makes its CanvasGroup visible, interactive and
 * raycast-blocking; Hide reverses both.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Events;

namespace WelbeVel.UI.Notifications
{
	public class BaseModularPanel : BasePanel 
	{		
		[SerializeField] private Image[] images;
		[SerializeField] private Button[] buttons;
		[SerializeField] private Text[] labels;
		[SerializeField] private CanvasGroup canvasGroup;

		/// <summary>
		/// Always reports true, and setting it stores true whatever value is given.
		/// </summary>
		public override bool IsModular { get { return true; } set { base.IsModular = true;} }

		public Image[] Images { get { return images;} set { images = value;} }

		public Button[] Buttons { get { return buttons;} set { buttons = value;} }

		public Text[] Labels { get { return labels;} set { labels = value;} }

		public CanvasGroup CanvasGroup { get { return canvasGroup;} set { canvasGroup = value;} }


		protected virtual void Start(){}

		public virtual void OnEnable()
		{
			EventSystem.Instance.AddListener<NotificationEvent> (OnNotification);
		}

		public virtual void OnDisable()
		{
			EventSystem.Instance.RemoveListener<NotificationEvent> (OnNotification);
		}

		public virtual void OnNotification(NotificationEvent evt)
		{
			if (evt.ID != PanelID) {
				return;
			}

			if (evt.OverrideValues) {
				Choice(evt.Messages, evt.Textures, evt.Wrappers);
			}

			Show ();
		}

		public virtual void Show()
		{
			base.Show ();
			SetCanvasGroupState (true);
		}

		public virtual void Hide()
		{
			base.Hide ();
			SetCanvasGroupState (false);
		}

		/// <summary>
		/// Needs canvasGroup assigned in the inspector. Alpha 0 with raycasts off hides the panel
		/// and lets clicks pass through to what lies behind.
		/// </summary>
		public void SetCanvasGroupState(bool state)
		{
			canvasGroup.interactable = state;
			canvasGroup.alpha = state ? 1 : 0;
			canvasGroup.blocksRaycasts = state;
		}

		

		/// <summary>
		/// Each array is applied only when non-null and non-empty, so a part left out keeps its
		/// current content.
		/// </summary>
		public virtual void Choice(string[] messages = null, Texture2D[] textures = null, UnityActionWrapper[] events = null)
		{
			if (events != null && events.Length > 0) {
				SetButtons (events);
			}

			if (messages != null && messages.Length > 0) {
				SetLabels (messages);
			}

			if (textures != null && textures.Length > 0) {
				SetImages (textures);
			}
		}

		void SetButtons(UnityActionWrapper[] events)
		{
			if (events == null || events.Length <= 0) {
				return;
			}

			// Buttons past the last entry of events keep what they had.
			for(int i = 0; i < Buttons.Length && i < events.Length; i++)
			{
				Button button = Buttons [i];
				UnityActionWrapper buttonAction = events [i];
				Text buttonLabel = null;

				// The label is the first Text found on the button or its children; without one
				// only the action is set.
				if (button.GetComponentInChildren<Text> () != null) {
					buttonLabel = button.GetComponentInChildren<Text> ();
				}

				// The actions of an earlier notification are removed; the scene's own listeners stay.
				button.onClick.RemoveAllListeners ();
				// Listeners run in the order added, so the notification's action runs before Hide
				// closes the panel.
				button.onClick.AddListener (buttonAction.Action);

				if (buttonLabel != null) {
					buttonLabel.text = buttonAction.ButtonLabel;
				}

				if (buttonAction.ClosePanelAfterAction) {
					button.onClick.AddListener (Hide);
				}
			}

		}

		void SetImages(Texture2D[] textures)
		{
			if (textures == null || textures.Length <= 0) {
				return;
			}

			// A texture past the last image cannot be placed and is left out.
			for (int i = 0; i < textures.Length && i < Images.Length; i++) {
				Texture2D tex = textures [i];
				Image image = Images [i];
				// The sprite covers the whole texture, so a 256 by 128 texture gives the rect 0,
				// 0, 256, 128, pivoted like the image.
				image.sprite = Sprite.Create (tex, new Rect (0f, 0f, tex.width, tex.height), image.rectTransform.pivot);
			}
		}

		void SetLabels(string[] messages)
		{
			if (messages == null || messages.Length <= 0) {
				return;
			}

			// Message i goes to label i, in order.
			for (int i = 0; i < messages.Length; i++) {
				Labels [i].text = messages [i];
			}
		}		
	}
}
