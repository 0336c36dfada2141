using System.Collections.Generic;
using UnityEngine;

namespace LanneRen
{
    /// <summary>
    /// One branch of a created story. Its id carries its ancestors' ids, and its parent is the
    /// branch that it is placed under.
    /// </summary>
    public class SubCreatePresenter : MonoBehaviour
    {
        public string id;
        public List<ISubCreateChild> children = new List<ISubCreateChild>();

        public SubCreatePresenter parent
        {
            get
            {
                return transform.parent == null ? null : transform.parent.GetComponent<SubCreatePresenter>();
            }
        }

        public void Delete(ISubCreateChild child)
        {
            children.Remove(child);
        }

        /// <summary>
        /// Deletes its items, with the branches of each option among them, and then itself.
        /// </summary>
        public void DeleteAll()
        {
            foreach (ISubCreateChild child in children)
            {
                CreateOptionItemView option = child as CreateOptionItemView;
                if (option != null)
                {
                    foreach (SubCreatePresenter subCreate in option.subCreatePresenter)
                    {
                        subCreate.DeleteAll();
                    }
                }
                Destroy(((MonoBehaviour)child).gameObject);
            }
            children.Clear();
            Destroy(gameObject);
        }
    }
}
