/*
 * Spawns one opponent at a random spot on this arena. InitMonster destroys any previous monster,
 * reads the monster id from GameManager's fight data, and passes it to CreateMonster with a point
 * from InitLand. CreateMonster always builds the "mantis" object, attaches a FightMonster carrying
 * a fresh UUID and that id, and starts it chasing.
 */
using UnityEngine;

public class FightLand : MonoBehaviour
{
    public Vector2 Size;
    private float xMin;
    private float xMax;
    private float yMin;
    private float yMax;

    //对手
    private GameObject monster;
    public Vector3 InitLand()
    {
        Vector3 pos;
        // Size gives the x and z extents around the arena centre, inset 10 units per side; for
        // example, centre x 0 and Size.x 100 give an x range of -40 to 40, and the point's height
        // is always 0.
        xMin = this.transform.position.x - Size.x / 2 + 10;
        xMax = this.transform.position.x + Size.x / 2 - 10;
        yMin = this.transform.position.z - Size.y / 2 + 10;
        yMax = this.transform.position.z + Size.y / 2 - 10;
        float x = 0;
        float y = 0;
        x = Random.Range(xMin, xMax);
        y = Random.Range(yMin, yMax);
        pos = new Vector3(x, 0, y);
        return pos;
    }

    public void DestoryMonster()
    {
        Destroy(monster);
    }
    public void InitMonster()
    {
        if (monster != null)
        {
            DestoryMonster();
        }
        string MonsterId = GameManager.Instance.FightData.MonsterId;
        monster = CreateMonster(MonsterId, InitLand());
        
    }
    /// <summary>
    /// 实例化对手
    /// </summary>
    public GameObject CreateMonster(string MonsterId, Vector3 testPos)
    {
        Debug.Log(testPos);
        GameObject item = GameObjectManager.CreateGameObject("mantis");
        item.transform.position = testPos;
        FightMonster monstercom = item.AddComponent<FightMonster>();
        monstercom.UUID = IdGenerater.GenerateId();
        monstercom.m_nMonsterID = MonsterId;
        monstercom.Init();
        monstercom.currentState = MonsterState.Chase;
        return item;
    }
    
}
