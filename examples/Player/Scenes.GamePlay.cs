/*
 * Builds the gameplay scene's root objects in order: the game system manager, then the sprout
 * spawner with one prefab per sprout kind and the sprout parent prefab, then an orthographic main
 * camera. Any prefab missing from Resources leaves its spawner field null.
 */
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    private static IEnumerable<GameObject> GamePlayScene()
    {
        yield return Place<GameSystemManager>("GameSystemManager");
        yield return Place<MoyashiSpawner>("MoyashiSpawner", s =>
        {
            s.setMoyahiobj_ = Sprout("Normal");
            s.setWitherMoyashiObj_ = Sprout("Wither");
            s.setRegentmoyashiObj_ = Sprout("Regent");
            s.setItsuitsugoMoyashi_ = Sprout("Itsutsugo");
            s.setNekoMoyashi_ = Sprout("Neko");
            s.setSlimeMoyashi_ = Sprout("Slime");
            s.setGaribenMoyashi_ = Sprout("Gariben");
            s.setKinokoMoyashi_ = Sprout("Kinoko");
            s.setMoyai_ = Sprout("Moyai");
            s.setYopparaiMoyashi_ = Sprout("Yopparai");
            s.setCucumber_ = Sprout("Cucumber");
            s.setYaseMoyashi_ = Sprout("Yase");
            s.parent_ = Resources.Load<GameObject>("Prefabs/GamePlayScene/MoyashiPearent");
        });
        // Orthographic along +z: a 3x4 map of 5-unit tiles fits the portrait screen.
        yield return Place<Camera>("Main Camera", c =>
        {
            // The MainCamera tag is what lets Camera.main find this camera, which Commands.Swipe
            // uses to turn sprout positions into screen points.
            c.gameObject.tag = "MainCamera";
            c.orthographicSize = 14;
            c.transform.position = new Vector3(0, 0, -10);
        });
    }

    /// <summary>
    /// Loads the prefab named by the kind from the sprouts' prefab folder; an unknown kind gives
    /// null.
    /// </summary>
    private static GameObject Sprout(string type)
    {
        return Resources.Load<GameObject>("Prefabs/GamePlayScene/Moyashi/" + type);
    }
}
