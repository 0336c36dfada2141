/*
 * Builds a chat transcript by instantiating item prefabs from Resources under itemListTransform,
 * using variant 1 for subject "men" and variant 2 for "women". Text, narrator and create-option
 * items can also be registered with a CreatePresenter sub-create. The latest chat option is
 * remembered so DestroyOption can remove it later. Clear empties the list but keeps its first
 * child.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace LanneRen
{
	public class ChatView : MonoBehaviour
	{
		public Transform itemListTransform;

		/// <summary>
		/// Holds the latest item from ChatOption. DestroyOption removes it, and Clear resets it to
		/// null.
		/// </summary>
		private ChatOptionItemView tempOptionItemView;
		private Button chatBtn;

		/// <summary>
		/// Looks up the Button on this object on first access and caches it.
		/// </summary>
		public Button ChatBtn
		{
			get
			{
				if (chatBtn == default(Button))
				{
					chatBtn = GetComponent<Button>();
				}
				return chatBtn;
			}
		}

		public void ChatText(string subject, string chatStr, bool isSubCreate = false)
		{
			ChatTextItemView chatTextItemView = default(ChatTextItemView);

			if (subject == "men")
			{
				chatTextItemView = Instantiate(Resources.Load<ChatTextItemView>("Chats/Chat Text Item 1"));
			}
			else if (subject == "women")
			{
				chatTextItemView = Instantiate(Resources.Load<ChatTextItemView>("Chats/Chat Text Item 2"));
			}

			chatTextItemView.Initialize(chatStr);
			chatTextItemView.transform.SetParent(itemListTransform);
			// SetParent keeps world scale by default, so each item's local scale is reset to one
			// after parenting.
			chatTextItemView.transform.localScale = new Vector3(1, 1, 1);

			// Registers the item with the current sub-create only when isSubCreate is true.
			AddToCurrentSubCreate(isSubCreate, chatTextItemView);
		}

		public void ChatOption(string subject, string[] chatStr, bool isSubCreate = false)
		{
			ChatOptionItemView chatOptionItemView = default(ChatOptionItemView);

			if (subject == "men")
			{
				chatOptionItemView = Instantiate(Resources.Load<ChatOptionItemView>("Chats/Chat Option Item 1"));
			}
			else if (subject == "women")
			{
				chatOptionItemView = Instantiate(Resources.Load<ChatOptionItemView>("Chats/Chat Option Item 2"));
			}
			chatOptionItemView.Initialize(chatStr);
			// Remembered for DestroyOption. A later ChatOption call replaces this reference
			// without destroying the earlier item.
			tempOptionItemView = chatOptionItemView;
			chatOptionItemView.transform.SetParent(itemListTransform);
			chatOptionItemView.transform.localScale = new Vector3(1, 1, 1);
		}

		public void ChatNarator(string chatStr, bool isSubCreate = false, SubCreatePresenter subCreatePresenter = null)
		{
			ChatNaratorItemView chatNaratorItemView = Instantiate(Resources.Load<ChatNaratorItemView>("Chats/Chat Narator Item"));
			chatNaratorItemView.Initialize(chatStr);
			chatNaratorItemView.transform.SetParent(itemListTransform);
			chatNaratorItemView.transform.localScale = new Vector3(1, 1, 1);

			// A given presenter takes precedence, and isSubCreate is then ignored.
			if (subCreatePresenter != default(SubCreatePresenter))
			{
				CreatePresenter.Instance.AddToSpesifiedSubCreate(chatNaratorItemView, subCreatePresenter);
			}
			else
			{
				AddToCurrentSubCreate(isSubCreate, chatNaratorItemView);
			}
		}

		public CreateOptionItemView CreateOption(string subject, string[] chatStr, bool isSubCreate = false)
		{
			CreateOptionItemView createOptionItemView = default(CreateOptionItemView);
			if (subject == "men")
			{
				createOptionItemView = Instantiate(Resources.Load<CreateOptionItemView>("Creates/Create Option Item 1"));
			}
			else if (subject == "women")
			{
				createOptionItemView = Instantiate(Resources.Load<CreateOptionItemView>("Creates/Create Option Item 2"));
			}
			createOptionItemView.Initialize(chatStr);
			createOptionItemView.transform.SetParent(itemListTransform);
			createOptionItemView.transform.localScale = new Vector3(1, 1, 1);

			AddToCurrentSubCreate(isSubCreate, createOptionItemView);
			// Returned so the caller can wire up the created option.
			return createOptionItemView;
		}

		void AddToCurrentSubCreate(bool isSubCreate, ISubCreateChild itemView)
		{
			if (isSubCreate)
			{
				CreatePresenter.Instance.AddToCurrentSubCreate(itemView);
			}
		}

		public void DestroyOption()
		{
			// Removal goes through Root.Instance.DestroyObject rather than calling Destroy
			// directly.
			Root.Instance.DestroyObject(tempOptionItemView.gameObject);
		}

		public void Clear()
		{
			tempOptionItemView = default(ChatOptionItemView);
			// Starting at index 1 keeps the first child. Destroy is deferred to the end of the
			// frame, so childCount and the indices stay stable during the loop.
			for (int i = 1; i < itemListTransform.childCount; i++)
			{
				Destroy(itemListTransform.GetChild(i).gameObject);
			}
		}
	}
}
