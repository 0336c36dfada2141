using UnityEngine;

namespace LanneRen
{
    /// <summary>
    /// Keeps the branch that new items of the story being created go into.
    /// </summary>
    public class CreatePresenter : MonoBehaviour
    {
        /// <summary>
        /// The scene sets the root branch here.
        /// </summary>
        public SubCreatePresenter currentSubCreate;

        public void AddToCurrentSubCreate(ISubCreateChild child)
        {
            AddToSpesifiedSubCreate(child, currentSubCreate);
        }

        public void AddToSpesifiedSubCreate(ISubCreateChild child, SubCreatePresenter subCreatePresenter)
        {
            subCreatePresenter.children.Add(child);
            child.AddToSubCreate(subCreatePresenter);
        }

        static CreatePresenter instance;
        public static CreatePresenter Instance
        {
            get
            {
                if (!instance)
                {
                    instance = FindObjectOfType<CreatePresenter>();
                }

                return instance;
            }
        }
    }
}
