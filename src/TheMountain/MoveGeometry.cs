using UnityEngine;

namespace TheMountain
{
    public class MoveGeometry : EnemyEncounter
    {
        protected bool condition; //Checks if the npc has left the tryigger
        [SerializeField] private Transform[] objects; //All objects to change locations
        [SerializeField] private string[] axis; //X, Y, or Z axis
        [SerializeField] private float[] speed; //speed of said axis
        [SerializeField] private float[] maxSeconds; //max seconds for this object
        private float seconds; //Time since condition met

        protected override void Awake()
        {
            base.Awake();
            condition = false;
        }

        protected virtual void Update()
        {
            if(!condition){ return; }
            for(int i = 0; i < objects.Length; i++){//In case multiple objects are meant for the same trigger
                if(seconds < maxSeconds[i]){
                    switch(axis[i]){
                        case "x":
                            objects[i].position += new Vector3(speed[i], 0, 0) * Time.deltaTime;
                            break;
                        case "y":
                            objects[i].position += new Vector3(0, speed[i], 0) * Time.deltaTime;
                            break;
                        case "z":
                            objects[i].position += new Vector3(0, 0, speed[i]) * Time.deltaTime;
                            break;
                    }
                }
            }
            seconds += Time.deltaTime;
        }
    }
}
