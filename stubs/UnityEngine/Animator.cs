// Stand-in for UnityEngine.Animator: records the state asked for; after one second of play (times speed)
// it sends the animation event named in `endEvent` (if any) to the components of its GameObject, once.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed = 1f;
        public string state;
        public string endEvent;
        float played;
        bool ended;

        public void Play(string stateName)
        {
            state = stateName;
            played = 0;
            ended = false;
        }

        void OnEnable()
        {
            played = 0;
            ended = false;
        }

        void Update()
        {
            played += Time.deltaTime * speed;
            if (ended || played < 1f || string.IsNullOrEmpty(endEvent)) return;
            ended = true;
            foreach (Component c in gameObject.components.ToArray()) Engine.SendMessageTo(c, endEvent);
        }
    }
}
