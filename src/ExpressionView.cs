/*
 * Sets the two characters' face and shirt sprites by expression name. Awake fills per-expression
 * shirt sprite arrays from Resources for the shirt numbers stored in Persistence, or hides a shirt
 * when its number is 0 or less. ChangeExpression finds the expression's position in the matching
 * name list and uses it to index both the face sprites and the shirt sprites, so each sprite array
 * must follow that list's order.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace LanneRen
{
    public class ExpressionView : MonoBehaviour
    {
        public Image men;
        public Image women;

        public Image menShirt;
        public Image womenShirt;

        public Sprite[] expressionMenSprite;
        public Sprite[] expressionWomenSprite;

        public Sprite[] shirtMenSprite;
        public Sprite[] shirtWomenSprite;

        /// <summary>
        /// The order of these names sets the sprite indexes, so expressionMenSprite and
        /// expressionWomenSprite must match them entry for entry.
        /// </summary>
        string[] expressionMenType = { "normal", "confused", "lazy", "super_lazy", "surprised", "thinking", "mad", "poker_face", "cool", "cry", "nervous" };
        string[] expressionWomenType = { "normal", "angry", "begging", "careless", "mad", "sad", "yes", "nervous" };

        private void Awake()
        {
            // Sized to the name list and replacing any Inspector value, so its indexes line up
            // with expressionMenType even when no shirt is worn.
            shirtMenSprite = new Sprite[expressionMenType.Length];
            if(Persistence.currentShirtMen.Value > 0)
            {
                menShirt.gameObject.SetActive(true);
                for (int i = 0; i < expressionMenType.Length; i++)
                {
                    // The path is Shirts/Men/Shirt N/expression; for example, shirt 2 with cry
                    // loads Shirts/Men/Shirt 2/cry, and a missing sprite falls back to that
                    // shirt's normal sprite.
                    Sprite temp = Resources.Load<Sprite>("Shirts/Men/Shirt " + Persistence.currentShirtMen.Value.ToString() + "/" + expressionMenType[i]);
                    if(temp != null)
                    {
                        shirtMenSprite[i] = temp;
                    } else
                    {
                        shirtMenSprite[i] = Resources.Load<Sprite>("Shirts/Men/Shirt " + Persistence.currentShirtMen.Value.ToString() + "/" + expressionMenType[0]);
                    }
                    
                }
            } else
            {
                menShirt.gameObject.SetActive(false);
            }

            shirtWomenSprite = new Sprite[expressionWomenType.Length];
            if (Persistence.currentShirtWomen.Value > 0)
            {
                womenShirt.gameObject.SetActive(true);
                for (int i = 0; i < expressionWomenType.Length; i++)
                {
                    // Same lookup and fallback to normal as the men's shirt, under Shirts/Women.
                    Sprite temp = Resources.Load<Sprite>("Shirts/Women/Shirt " + Persistence.currentShirtWomen.Value.ToString() + "/" + expressionWomenType[i]);
                    if (temp != null)
                    {
                        shirtWomenSprite[i] = temp;
                    }
                    else
                    {
                        shirtWomenSprite[i] = Resources.Load<Sprite>("Shirts/Women/Shirt " + Persistence.currentShirtWomen.Value.ToString() + "/" + expressionWomenType[0]);
                    }
                    
                }
            } else
            {
                womenShirt.gameObject.SetActive(false);
            }
        }

        public void ChangeExpression(string subject, string expression)
        {
            // An empty expression leaves both sprites unchanged, so an entry can keep the current
            // face.
            if(expression != string.Empty)
            {
                // Subjects other than men and women are ignored.
                if (subject == "men")
                {
                    men.sprite = expressionMenSprite[System.Array.IndexOf(expressionMenType, expression)];
                    menShirt.sprite = shirtMenSprite[System.Array.IndexOf(expressionMenType, expression)];
                }
                else if (subject == "women")
                {
                    women.sprite = expressionWomenSprite[System.Array.IndexOf(expressionWomenType, expression)];
                    womenShirt.sprite = shirtWomenSprite[System.Array.IndexOf(expressionWomenType, expression)];
                }
            }
        }
    }
}
