using UnityEngine;

// 싱글톤 오브젝트 생성 및 관리 스크립트
public abstract class Singleton<T> : MonoBehaviour where T : Component
{
    // 싱글톤 인스턴스
    private static T instance;

    // 설정 후 인스턴스의 프로퍼티
    public static T Instance
    {
        get
        {
            // 만약 인스턴스가 존재하지 않는다면
            if (instance == null)
            {
                // 코드 안에서 T타입을 검색
                instance = FindObjectOfType<T>();
                // 찾아도 없다
                if (instance == null)
                {
                    // Object created this way gets Awake and so also persists across scenes.
                    GameObject container = new GameObject();
                    // 그 이름은 대문자로 만들어준다.
                    container.name = typeof(T).Name.ToUpper();

                    // 컨테이너에 그 스크립트를 추가해준다.
                    instance = container.AddComponent<T>();
                }
            }
            return instance;
        }
    }

    // 깨어나자마자
    protected virtual void Awake()
    {
        // 이 스크립트의 인스턴스가 만약 없다면
        if (instance == null)
        {
            // 이 스크립트가 곧 인스턴스
            instance = this as T;
            // The first instance survives scene loads.
            DontDestroyOnLoad(gameObject);
        }
        // 특정 인스턴스만 살아남는다.
        else
        {
            // The whole GameObject is destroyed, along with any other components on it.
            Destroy(gameObject);
        }
    }
}
