/*
 * Shows up to five chat option texts with their images, creates child sub-create presenters under
 * a parent presenter, and removes itself and those children when its delete button is clicked.
 * Delete walks the array that InitializeSubCreate fills and uses the owner set by AddToSubCreate,
 * so both must run first.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace LanneRen
{
    public class CreateOptionItemView : MonoBehaviour, ISubCreateChild
    {
        public GameObject[] text;
        public GameObject[] image;
        public Button[] option;
        public Button xBtn;

        SubCreatePresenter subCreateParent;

        public SubCreatePresenter[] subCreatePresenter;

        public void Initialize(string[] chatStr)
        {
            // Always touches five slots, so text and image need at least five entries. With three
            // strings, slots 3 and 4 are hidden, and any strings past the fifth are ignored.
            for (int i = 0; i < 5; i++)
            {
                if (i < chatStr.Length)
                {
                    text[i].SetActive(true);
                    image[i].SetActive(true);
                    text[i].GetComponent<Text>().text = chatStr[i];
                }
                else
                {
                    text[i].SetActive(false);
                    image[i].SetActive(false);
                }
            }
        }

        public void InitializeSubCreate(int length, SubCreatePresenter parent)
        {
            subCreatePresenter = new SubCreatePresenter[length];

            for (int i = 0; i < length; i++)
            {
                // Each child is loaded from Resources and parented under the given presenter, not
                // under this view.
                SubCreatePresenter obj = Instantiate(Resources.Load<SubCreatePresenter>("Creates/Sub Create"));

                obj.transform.SetParent(parent.transform);
                subCreatePresenter[i] = obj;

                // With parent id "2", index 1 becomes "21"; the parent's id already carries its
                // ancestors' ids.
                obj.id = parent.id + i;
            }
        }

        public void AddToSubCreate(SubCreatePresenter subCreateParent)
        {
            this.subCreateParent = subCreateParent;
        }

        public void Delete()
        {
            // Points the shared current sub-create back at the owner before this view detaches;
            // DeleteAll then clears each child branch.
            CreatePresenter.Instance.currentSubCreate = subCreateParent;

            subCreateParent.Delete(this);
            for (int i = 0; i < subCreatePresenter.Length; i++)
            {
                subCreatePresenter[i].DeleteAll();
            }

            Destroy(gameObject);
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void ShowDelete()
        {
            xBtn.gameObject.SetActive(true);
            // TakeUntilDisable ends the subscription when HideDelete deactivates the button, so a
            // later ShowDelete does not add a second handler.
            xBtn.OnClickAsObservable().TakeUntilDisable(xBtn.gameObject).Subscribe(_ =>
            {
                Delete();
            });
        }

        public void HideDelete()
        {
            xBtn.gameObject.SetActive(false);
        }
    }
}
