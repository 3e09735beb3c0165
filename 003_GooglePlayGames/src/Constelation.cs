/*
 * Fills this RectTransform with a small decorative constellation. It places four randomly scaled
 * stars, one in each corner region outside a central band of width centerSize. It then draws lines
 * from the first three stars toward centerPosition. centerPosition arrives in units of the rect's
 * width and is multiplied by that width before use, on both axes.
 */
using UnityEngine;
using UnityEngine.UI;

public class Constelation : MonoBehaviour
{
	public Image m_starPrefab;
	public Image m_connectionPrefab;
	
	public void Initialize(Vector2 centerPosition, float centerSize)
	{
		RectTransform rootRect = GetComponent<RectTransform>();
		Transform rootTransform = GetComponent<Transform>();
	
		centerPosition *= rootRect.rect.size.x;
		// Lines stop 15% of the width short of the center point; for example, a width of 200
		// leaves a 30-unit gap.
		float offset = rootRect.rect.size.x*0.15f;
	
		for(int i = 0; i < 4; ++i)
		{
			Image star = Instantiate(m_starPrefab);
			star.transform.SetParent(rootTransform);
			star.transform.SetAsLastSibling();
		
			RectTransform starTransform = star.GetComponent<RectTransform>();
		
			float scale = Random.Range(0.4f, 1.2f);
			star.transform.localScale = new Vector3(scale, scale, scale);
		
			// Each index takes one corner range. Case 0 is low x with high y, 1 is low x with low
			// y, 2 is high x with low y, and 3 is high x with high y. With width 200 and
			// centerSize 40, low x falls in 0..80 and high x in 120..200.
			switch(i)
			{
				case 0:
					starTransform.anchoredPosition = new Vector2(Random.Range(0.0f, (rootRect.rect.size.x - centerSize)*0.5f),
																 Random.Range((rootRect.rect.size.y + centerSize)*0.5f, rootRect.rect.size.y));
				break;
			
				case 1:
					starTransform.anchoredPosition = new Vector2(Random.Range(0.0f, (rootRect.rect.size.x - centerSize)*0.5f),
																 Random.Range(0.0f, (rootRect.rect.size.y - centerSize)*0.5f));
				break;
			
				case 2:
					starTransform.anchoredPosition = new Vector2(Random.Range((rootRect.rect.size.x + centerSize)*0.5f, rootRect.rect.size.x),
																 Random.Range(0.0f, (rootRect.rect.size.y - centerSize)*0.5f));
				break;
			
				case 3:
					starTransform.anchoredPosition = new Vector2(Random.Range((rootRect.rect.size.x + centerSize)*0.5f, rootRect.rect.size.x),
																 Random.Range((rootRect.rect.size.y + centerSize)*0.5f, rootRect.rect.size.y));
				break;
			}
			
			// Only stars 0 to 2 get a connection line; star 3 has none.
			if(i < 3)
			{
				Image connection = Instantiate(m_connectionPrefab);
				connection.transform.SetParent(rootTransform);
				// Placed first among siblings so the lines render behind the stars added as last
				// siblings.
				connection.transform.SetAsFirstSibling();
			
				RectTransform connectionTransform = connection.GetComponent<RectTransform>();
	
				Vector2 pos = starTransform.anchoredPosition;
				Vector2 dir = centerPosition - pos;
	
				connectionTransform.anchoredPosition = pos;
				connectionTransform.sizeDelta = new Vector2(dir.magnitude - offset, connectionTransform.sizeDelta.y);
	
				// Turns the angle from InfinityUtils.GetVectorAngle into a Z rotation so the line,
				// anchored at the star, points along dir toward the center.
				float angle = 90.0f - InfinityUtils.GetVectorAngle(dir);
				connectionTransform.rotation = Quaternion.Euler(0.0f, 0.0f, angle);
			}
		}
	}
}
