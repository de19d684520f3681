using UnityEngine;

//Monobehaviour 말고도 Component 자체라면 모두 사용 가능했던 것.
public static class MethodExtensionForMonoBehaviourTransform
{
	//GameObject에 Component 제네릭 타입으로 넘어온 컴포넌트가 없다면 추가, 있다면 찾아온다
  	public static T GetOrAddComponent<T>(this Component child) where T: Component {
    	// Reuses an existing component so repeat calls never stack duplicates on the GameObject.
    	T result = child.GetComponent<T>();
    	if (result == null) {
      		result = child.gameObject.AddComponent<T>();
    	}
    	return result;
  	}
}
