using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The hazard levels, build indexes 4.. ("Hazards1".."Hazards4", planets 4..7 on the map), each a level frame (player,
/// UI, camera) around its planets and hazards, with the parts every level has (scrap and tasks, power-ups, ads and
/// tutorials): 1 switches, doors, lasers and the goal arrow; 2 a turret with rockets, bullets and walls; 3 fire,
/// breaking, rising, teleporting planets and a space cannon; 4 meteors, a meteor storm and football.
/// </summary>
public static partial class Scenes
{
    /// <summary>The layer of meteors (what no meteor breaks on); planets, walls and the player are on the default layer 0.</summary>
    const int MeteorLayer = 9;

    static partial void RegisterMoreScenes()
    {
        Host.RegisterScene("Hazards1", LevelCount + 1, () => HazardLevel(1, HazardsSwitches));
        Host.RegisterScene("Hazards2", LevelCount + 2, () => HazardLevel(2, HazardsTurret));
        Host.RegisterScene("Hazards3", LevelCount + 3, () => HazardLevel(3, HazardsPlanets));
        Host.RegisterScene("Hazards4", LevelCount + 4, () => HazardLevel(4, HazardsMeteors));
    }

    /// <summary>Hazard level k: its own base, then the parts every level has, as level LevelCount + k.</summary>
    static void HazardLevel(int k, System.Action levelBase)
    {
        levelBase();
        LevelScrapAndTasks(LevelCount + k);
        LevelPowerUps(LevelCount + k);
        LevelAdsTutorials(LevelCount + k);
    }

    /// <summary>Up from the start through a switch that opens the door to the black hole and stops the laser wall above
    /// it; a laser beam to the left. The black hole is far up, so the goal arrow shows the way.</summary>
    static void HazardsSwitches()
    {
        var start = LevelPlanet("StartPlanet", 0, 0, 1f, 3f, true);
        LevelPlanet("LandingPlanet", 1, 12, 1f, 3f, true);
        LevelPlanet("LaserPlanet", -10, 2, 1f, 3f, true);
        LevelBlackHole(0, 24).tag = "Finish";

        var door = Door("Door", 0, 19, 5, false);
        var wall = Build.Obj("LaserWall").At(0, 7.5f);
        wall.Add<MeshRenderer>();
        wall.Add<BoxCollider2D>(b => b.size = new Vector2(4, 0.3f));
        wall.Add<s_LaserWallController>(w => w.restartTime = 3);
        wall.Add<s_EventObjectController>(e => e.gameEventType = GameEventType.doorEvent);
        Switch("Switch", 0, 5, true, door, wall);

        var laser = Build.Obj("Laser").At(-5, -6);
        laser.Add<LineRenderer>();
        laser.Add<s_LaserController>(l => l.layerMask = 1 << 0);

        LevelFrame(start, new Vector2(0, 9), new Vector2(32, 40));
        GoalArrow();
        var lockCanvas = Build.Obj("TimeLockCanvas", levelCanvas, null, false);
        Build.Obj("TimeLock").Add<s_TimeLockScript>(t =>
        {
            t.timeLockCanvas = lockCanvas;
            t.expirationTime = "2099-12-31";
            t.expirationDate = Build.Tmp("ExpirationDate", lockCanvas);
        });
    }

    /// <summary>A turret on a rock above the turret planet: it picks up a player who lands in its target area and
    /// shoots rockets while the player stays in its range; a breakable wall shields the planet, a bouncy wall is
    /// beside the start. A pooled bullet waits in the turret.</summary>
    static void HazardsTurret()
    {
        var start = LevelPlanet("StartPlanet", 0, 0, 1f, 3f, true);
        LevelPlanet("TurretPlanet", 8, 2, 1f, 3f, true);
        LevelBlackHole(0, 12).tag = "Finish";

        var turret = Build.Obj("Turret").At(8, 9);
        turret.Add<CircleCollider2D>(c => { c.radius = 9f; c.isTrigger = true; });
        var joint = Build.Obj("TurretJoint", turret);
        joint.transform.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
        var spawn = Build.Obj("RocketSpawn", joint);
        spawn.transform.localPosition = new Vector3(1, 0, 0);
        var controller = turret.Add<s_TurretController>(t =>
        {
            t.isActive = true;
            t.rocketSpeed = 5;
            t.fireRate = 1f;
            t.rotatesBetweenTwoPointsWhenNoTarget = true;
            t.angleOfRotation = 45;
            t.turnJoint = joint.transform;
            t.bulletSpawnPosition = spawn;
            t.bulletTargetPosition = Build.Obj("TurretAimPoint", turret).At(8, 2);
            t.shootParticles = Build.Obj("ShootParticles", spawn).Add<ParticleSystem>();
            t.bulletScripts = new List<s_TurretRocket>();
        });
        for (int i = 0; i < 3; i++) controller.bulletScripts.Add(Rocket("Rocket" + i));
        var area = Build.Obj("TurretTargetArea", turret).Add<s_TurretTargetArea>(a => a.turretScript = controller);
        area.gameObject.Add<CircleCollider2D>(c => { c.radius = 6f; c.isTrigger = true; });
        controller.targetAreaScript = area;
        Build.Obj("TurretScanner", turret).Add<s_LookAt>(l => l.rotationSpeed = 90);

        var bullet = Build.Obj("Bullet", turret, null, false);
        bullet.Add<CircleCollider2D>(c => { c.radius = 0.2f; c.isTrigger = true; });
        var bulletBody = bullet.Add<Rigidbody2D>();
        bullet.Add<s_BulletBehavior>(b => b.rb = bulletBody);

        var breakable = Build.Obj("BreakableWall", null, "BreakableWall").At(8, 6);
        breakable.Add<BoxCollider2D>(b => { b.size = new Vector2(3, 0.4f); b.isTrigger = true; });
        breakable.Add<s_BreakableWall>(w => w.hitpoints = 2);

        var bouncy = Build.Obj("BouncyWall", null, "Wall").At(-4.5f, 1);
        bouncy.Add<BoxCollider2D>(b => b.size = new Vector2(0.4f, 4));
        bouncy.Add<Animator>();
        bouncy.Add<s_BouncyWallTrigger>();

        LevelFrame(start, new Vector2(3, 6), new Vector2(32, 32));
        GoalArrow();
    }

    /// <summary>A pooled turret rocket: the body that flies and hits, and the explosion that grows where it hit.</summary>
    static s_TurretRocket Rocket(string name)
    {
        var go = Build.Obj(name);
        var body = go.Add<Rigidbody2D>();
        var rocket = Build.Obj(name + "Body", go);
        rocket.Add<SpriteRenderer>();
        rocket.Add<CircleCollider2D>(c => { c.radius = 0.2f; c.isTrigger = true; });
        var explosion = Build.Obj(name + "Explosion", go, null, false);
        var script = go.Add<s_TurretRocket>(r =>
        {
            r.rb = body;
            r.rocket = rocket;
            r.rocketParticle = Build.Obj("RocketParticle", rocket).Add<ParticleSystem>();
        });
        script.explosionScript = explosion.Add<s_RocketExplosion>(e =>
        {
            e.explosionForce = 300;
            e.explosionRate = 0.05f;
            e.explosionMaxSize = 1.5f;
            e.explosionDuration = 0.5f;
            e.explosionRadius = explosion.Add<CircleCollider2D>(c => { c.radius = 0.1f; c.isTrigger = true; });
            e.explosionParticle = Build.Obj("ExplosionParticle", explosion).Add<ParticleSystem>();
            e.turretRocket = script;
        });
        return script;
    }

    /// <summary>A fire planet to the left; a planet that breaks to the right; a vortex above the start that sends the
    /// player to its twin far up, beside a space cannon that shoots the player out; a fire planet with a rising
    /// platform. The black hole is above the cannon.</summary>
    static void HazardsPlanets()
    {
        var start = LevelPlanet("StartPlanet", 0, 0, 1f, 3f, true);
        EffectPlanet<s_Planet_FireHazard>("FirePlanet", -8, 4);
        BreakingPlanet("BreakingPlanet", 8, 2);

        var vortexA = Vortex("VortexA", 0, 8);
        var vortexB = Vortex("VortexB", 10, 16);
        Link(vortexA, vortexB);
        Link(vortexB, vortexA);
        Build.Obj("TeleportConnector").Add<s_TeleportConnector>(c =>
        {
            c.lr = c.gameObject.Add<LineRenderer>();
            c.portalOne = vortexA.transform;
            c.portalTwo = vortexB.transform;
        });

        var cannon = Build.Obj("SpaceCannon").At(10, 22);
        var barrel = cannon.Add<CircleCollider2D>(c => { c.radius = 0.8f; c.isTrigger = true; });
        var cannonJoint = Build.Obj("CannonJoint", cannon);
        Build.Obj("CannonStand", cannonJoint).Add<s_HoldRotation>(h => h.holdZ = true);
        var target = Build.Obj("CannonTarget", cannonJoint);
        target.transform.localPosition = new Vector3(0, 3, 0);
        var spaceCannon = cannon.Add<s_SpaceCannon>(c =>
        {
            c.isActive = true;
            c.shootTarget = target;
            c.shootForce = 300;
            c.cannonTurns = true;
            c.angleOfRotation = 10;
            c.barrelCol = barrel;
            c.turnJoint = cannonJoint.transform;
        });
        LevelBlackHole(10, 28.5f).tag = "Finish";

        var rising = EffectPlanet<s_Planet_FireHazard>("RisingPlanet", -8, 12);
        var safeCore = Build.Obj("RisingPlatform", rising.transform.parent.gameObject, "Ground");
        var safeCol = safeCore.Add<CircleCollider2D>(c => c.radius = 0.6f);
        safeCore.Add<s_PlanetCoreCollide>();
        safeCore.Add<s_Planet_Basic>();
        var platform = Build.Obj("PlatformModel", safeCore);
        platform.Add<SpriteRenderer>();
        safeCore.Add<s_PlanetRisingPlatform>(r =>
        {
            r.timeBetweenTransforms = 2;
            r.transformTime = 1;
            r.changeSpeed = 0.05f;
            r.safeCore = safeCore.transform;
            r.safeCoreCol = safeCol;
            r.platform = platform;
        });

        LevelFrame(start, new Vector2(3, 14), new Vector2(40, 44));
        GoalArrow();
        Build.Button("CannonButton", gameUI, spaceCannon.ShootPlayer);
    }

    /// <summary>A planet whose touch starts its countdown: then the parts fly apart and the core and field go; a
    /// checkpoint puts it back unless it had exploded when the checkpoint was saved.</summary>
    static void BreakingPlanet(string name, float x, float y)
    {
        var core = EffectPlanet<s_Planet_Breaking>(name, x, y);
        var planet = core.transform.parent.gameObject;
        planet.Add<s_PlanetBreaking>();
        var explosion = planet.Add<s_PlanetExplosion>(e =>
        {
            e.explosionDelay = 3f;
            e.explosionForce = 5f;
            e.hideOnExplosion = new[] { core, planet.transform.Find(name + "Gravity").gameObject };
            e.parts = new s_ExplodingPlanetPart[4];
        });
        for (int i = 0; i < 4; i++)
        {
            var part = Build.Obj(name + "Part" + i, planet);
            part.transform.localPosition = Quaternion.AngleAxis(90 * i + 45, Vector3.forward) * new Vector3(0.5f, 0, 0);
            explosion.parts[i] = part.Add<s_ExplodingPlanetPart>(p => p.rigidBody = part.Add<Rigidbody>());
        }
        core.GetComponent<s_Planet_Breaking>().explosionScript = explosion;
        planet.Add<s_ExplodingPlanetCheckpoint>(c => c.explosionScript = explosion);
    }

    /// <summary>A planet like LevelPlanet's whose core has the planet script T (what a touch does) in place of the
    /// basic one. Returns the core.</summary>
    static GameObject EffectPlanet<T>(string name, float x, float y) where T : Component =>
        LevelPlanet<T>(name, x, y, 1f, 3f, true);

    /// <summary>A vortex: the trigger that sends the player away, inside a gravity field that pulls it in.</summary>
    static s_TeleportVortex Vortex(string name, float x, float y)
    {
        var go = Build.Obj(name).At(x, y);
        LevelGravity(go, 2.5f, false);
        go.Add<SpriteRenderer>();
        go.Add<CircleCollider2D>(c => { c.radius = 0.5f; c.isTrigger = true; });
        return go.Add<s_TeleportVortex>();
    }

    static void Link(s_TeleportVortex from, s_TeleportVortex to)
    {
        from.otherPortal = to.transform;
        from.otherPortalCollider = to.GetComponent<Collider2D>();
        from.otherPortalGravityScript = to.GetComponentInChildren<s_PlanetGravity>();
        from.otherVortexScript = to;
    }

    /// <summary>A switch the player triggers by flying through it, firing its events (objects with an event
    /// controller).</summary>
    static s_SwitchController Switch(string name, float x, float y, bool multiUse, params GameObject[] events)
    {
        var go = Build.Obj(name).At(x, y);
        go.Add<BoxCollider2D>(b => { b.size = new Vector2(4, 0.6f); b.isTrigger = true; });
        return go.Add<s_SwitchController>(s =>
        {
            s.ps = Build.Obj(name + "Particles", go).Add<ParticleSystem>();
            s.canBeActivatedMultipleTimes = multiUse;
            s.events = new List<GameObject>(events);
            s.disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);
            s.multiuseOnColor = Color.green;
            s.multiuseOffColor = Color.red;
            s.singleUseColor = new Color(0f, 1f, 1f, 1f);
        });
    }

    /// <summary>A door: a line between its two posts that collides while closed; switches toggle it.</summary>
    static GameObject Door(string name, float x, float y, float width, bool open)
    {
        var go = Build.Obj(name, null, "Wall").At(x, y);
        var lr = go.Add<LineRenderer>();
        var line = go.Add<s_DoorLineRenderer>(d =>
        {
            d.lr = lr;
            d.lineRendererPoint1 = Build.Obj(name + "Post1", go).At(x - width / 2, y).transform;
            d.lineRendererPoint2 = Build.Obj(name + "Post2", go).At(x + width / 2, y).transform;
            d.doorModel1 = d.lineRendererPoint1;
            d.doorModel2 = d.lineRendererPoint2;
            d.lineRendererMiddlePoint = new Vector3(x, y, 0);
        });
        var edge = go.Add<EdgeCollider2D>();
        line.doorControllerScript = go.Add<s_DoorController>(d =>
        {
            d.isDoorOpen = open;
            d.doorLRScript = line;
            d.edgeCollider = edge;
        });
        go.Add<s_EventObjectController>(e => e.gameEventType = GameEventType.doorEvent);
        return go;
    }

    /// <summary>The arrow at the screen's edge that points to the black hole (tagged "Finish") while it is off screen.</summary>
    static void GoalArrow()
    {
        var arrow = Build.Obj("GoalArrow");
        arrow.Add<s_LookAtGoal>(a =>
        {
            a.rend = arrow.Add<SpriteRenderer>();
            a.ps = Build.Obj("GoalArrowParticles", arrow).Add<ParticleSystem>();
        });
    }

    /// <summary>A switch launches a rocket into a cluster of meteors, blowing up the near ones and pushing the others
    /// into a planet; a meteor storm shoots meteors up at the storm planet; a ball near the goal falls in and scores.</summary>
    static void HazardsMeteors()
    {
        var start = LevelPlanet("StartPlanet", 0, 0, 1f, 3f, true);
        LevelPlanet("UpperPlanet", 1, 12, 1f, 3f, true);
        LevelPlanet("MeteorPlanet", -11, 16, 1f, 3f, true);
        LevelPlanet("StormPlanet", -10, 3, 1f, 3f, true);
        LevelBlackHole(9, 14).tag = "Finish";

        var pad = Build.Obj("RocketPad").At(-5, 2);
        pad.Add<Rigidbody2D>();
        pad.Add<BoxCollider2D>(b => b.size = new Vector2(0.4f, 1f));
        Build.Obj("RocketParticle", pad).Add<ParticleSystem>();
        pad.Add<s_RocketController>(r =>
        {
            r.forceAmount = 400;
            r.meteorDebris = Build.Obj("MeteorDebris").Add<ParticleSystem>();
            var blast = Host.Asset("RocketBlast");
            blast.Add<ParticleSystem>();
            r.explosion = blast.transform;
        });
        pad.Add<s_EventObjectController>(e => e.gameEventType = GameEventType.doorEvent);
        Switch("RocketSwitch", 0, 5, false, pad);
        Meteor("Meteor1", -5, 10);
        Meteor("Meteor2", -4.2f, 11.5f);
        Meteor("Meteor3", -7.5f, 12);

        var storm = Build.Obj("MeteorStorm").At(-10, -5);
        var meteor = Host.Asset("StormMeteor");
        meteor.tag = "Meteor";
        meteor.layer = MeteorLayer;
        meteor.Add<Rigidbody2D>(b => b.mass = 50);
        meteor.Add<CircleCollider2D>(c => c.radius = 0.3f);
        meteor.Add<s_PlanetCoreCollide>();
        meteor.Add<s_Planet_PhysicsStormMeteor>(m => m.layersThatDestroyAsteroid = 1 << 0);
        storm.Add<s_MeteorStorm>(s =>
        {
            s.meteorToShoot = meteor;
            s.meteorAmount = 4;
            s.meteorSpeed = 300;
            s.lifeTimeInSeconds = 4;
            s.timeBetweenShots = 1;
            s.addTorgue = false;
            s.debugMessages = false;
            s.spawnArea = storm.Add<BoxCollider2D>(b => { b.size = new Vector2(2, 0.5f); b.isTrigger = true; });
        });

        var goal = Build.Obj("Goal", null, "BlackHole").At(9, -3);
        LevelGravity(goal, 3.5f, false);
        goal.Add<CircleCollider2D>(c => c.radius = 1f);
        goal.Add<s_PlanetCoreCollide>();
        var goalScript = goal.Add<s_Planet_Goal>();
        var spawnArea = Build.Obj("BallSpawnArea").At(9, 4).Add<BoxCollider2D>(b => { b.size = new Vector2(2, 1); b.isTrigger = true; });
        var ball = Build.Obj("Ball", null, "Ball").At(9, -0.5f);
        ball.Add<CircleCollider2D>(c => c.radius = 0.5f);
        ball.Add<s_PlanetCoreCollide>();
        ball.Add<s_Planet_Football>(f =>
        {
            f.spawnArea = spawnArea;
            f.layersThatDestroyAsteroid = 1 << 0;
            f.body = ball.Add<Rigidbody2D>();
            f.goalParticles = Build.Obj("GoalParticles", goal).Add<ParticleSystem>();
        });
        var zone = Build.Obj("GoalZone").At(9, -3);
        Build.Obj("GoalZoneTrigger", zone).Add<CircleCollider2D>(c => { c.radius = 3.5f; c.isTrigger = true; }).gameObject.Add<s_ChildTrigger>();

        LevelFrame(start, new Vector2(0, 6), new Vector2(34, 34));
        GoalArrow();
        goalScript.playerTransform = player.transform;
        goalScript.goalsText = Build.Text("GoalsText", gameUI, "0");
    }

    /// <summary>A meteor adrift: it breaks on a planet it hits and is pushed by blasts.</summary>
    static void Meteor(string name, float x, float y)
    {
        var go = Build.Obj(name, null, "Meteor").At(x, y);
        go.layer = MeteorLayer;
        go.Add<Rigidbody2D>(b => b.mass = 100);
        go.Add<CircleCollider2D>(c => c.radius = 0.4f);
        go.Add<s_PlanetCoreCollide>();
        go.Add<s_Planet_PhysicsMeteor>(m => m.layersThatDestroyAsteroid = 1 << 0);
    }
}
