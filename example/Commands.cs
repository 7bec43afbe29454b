/*
 * Turns one line of text into an action on the running game and returns a text answer. Execute
 * splits the line and hands the words to Run. Run either handles a fixed verb (show, wait, click,
 * drag, release, car) or treats the first word as an object path and the second as a method to
 * send to that object. Every verb resolves paths through Find, and Shown separates on-screen
 * objects from panels pushed aside. Drag and release share the held table, so a drag started by
 * one line stays pressed until a later release.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using EVP;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Commands
{
    /// <summary>
    /// Marks errors meant for the user: Execute prints only the message of a Fail, while any other
    /// exception is reported with its type and the member it came from.
    /// </summary>
    sealed class Fail : Exception
    {
        public Fail(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Pointer state for each object between a drag and its release. The first drag of an object
    /// adds an entry and only release removes it, so entries outlive single commands.
    /// </summary>
    static readonly Dictionary<GameObject, PointerEventData> held = new Dictionary<GameObject, PointerEventData>();

    public static string Execute(string line)
    {
        // Runs of spaces give no empty words, so "click  Buy" has two words. A blank line returns
        // an empty answer without running any frames.
        var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0)
        {
            return "";
        }
        try
        {
            var r = Run(a);
            // Frames run only after a command succeeds, so its effects take hold before the next
            // line is read; a failing command skips them.
            Engine.Frames(3);
            return r;
        }
        catch (Exception e)
        {
            // GetBaseException digs out the innermost exception, so an error raised inside a
            // method reached through SendMessage or reflection is reported as itself rather than
            // as its wrapper.
            var b = e.GetBaseException();
            return b is Fail ? b.Message : $"error: {b.GetType().Name}: {b.Message} ({b.TargetSite?.DeclaringType?.Name}.{b.TargetSite?.Name})";
        }
    }

    static string Run(string[] a)
    {
        // Any missing word fails with the whole line echoed back, e.g. "drag Knob 5" fails when
        // F(3) asks for the fourth word.
        string At(int i) => i < a.Length ? a[i] : throw new Fail("missing argument: " + string.Join(" ", a));
        // Numbers use the invariant culture, so "2.5" parses with a dot. At has already checked
        // the index, so a[i] is in range in the message.
        float F(int i) => float.TryParse(At(i), NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : throw new Fail("not a number: " + a[i]);
        switch (a[0])
        {
            case "show":
                return Show();
            case "wait":
                Engine.Run(F(1));
                return "";
            case "click":
                // Unlike the generic path, click calls the button's listeners directly and needs
                // no method name.
                var b = Find(At(1)).GetComponent<Button>();
                if (!b || !b.interactable)
                {
                    throw new Fail(a[1] + (b ? " is not interactable" : " is not a button"));
                }
                b.onClick.Invoke();
                return "";
            case "drag":
                Drag(Find(At(1)), F(2), F(3));
                return "";
            case "release":
                var g = Find(At(1));
                // A release without an earlier drag of the same object fails, since there is no
                // pointer to lift.
                if (!held.Remove(g, out var e))
                {
                    throw new Fail(a[1] + " is not held");
                }
                // Delta is cleared so the up and end-drag handlers see no movement. Pointer-up is
                // sent before end-drag, the reverse of how Drag began.
                e.delta = Vector2.zero;
                Send<IPointerUpHandler>(g, h => h.OnPointerUp(e));
                Send<IEndDragHandler>(g, h => h.OnEndDrag(e));
                return "";
            case "car":
                return Car(At(1), At, F);
        }
        // Generic form "path method [arg]": e.g. "Garage SelectRim 3" sends SelectRim with the int
        // 3 to the object named Garage.
        var o = Find(a[0]);
        var m = At(1);
        var btn = o.GetComponent<Button>();
        // The method must exist, public or not, on one of the object's components. Only the name
        // is compared, so parameter types are not checked here.
        if (!o.GetComponents<Component>().Any(c => c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Any(x => x.Name == m)))
        {
            throw new Fail(a[0] + " has no method " + m);
        }
        // Any object carrying InAppPurchase is refused, whatever method is named.
        if (o.GetComponent<InAppPurchase>())
        {
            throw new Fail("purchases are paid through the app store, which answers unpaid here");
        }
        if (btn && !btn.interactable)
        {
            throw new Fail(a[0] + " is not interactable");
        }
        object arg = null;
        if (a.Length > 2)
        {
            // The argument is tried as an int, then as an invariant float, and is kept as a string
            // otherwise: "3" gives 3, "0.5" gives 0.5f and "red" gives "red". Without a third word
            // the argument is null.
            arg = int.TryParse(a[2], out var n) ? n : float.TryParse(a[2], NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : a[2];
        }
        o.SendMessage(m, arg);
        return "";
    }

    static GameObject Find(string path)
    {
        var s = path.Split('/');
        // A transform matches when its own name equals the last segment and the earlier segments
        // appear among its ancestors in order, nearest first, with other ancestors skipped. So
        // "Rims/Rim3" and "GarageBar/Rim3" both match Canvas/GarageBar/Rims/Rim3, but
        // "Rims/GarageBar/Rim3" does not.
        bool Match(Transform t)
        {
            int k = s.Length - 1;
            if (t.name != s[k--])
            {
                return false;
            }
            for (var p = t.parent; p && k >= 0; p = p.parent)
            {
                if (p.name == s[k])
                {
                    k--;
                }
            }
            return k < 0;
        }
        // FindObjectsOfType returns only active objects, hence the error wording. Among several
        // matches an on-screen one wins; otherwise the first one found is used.
        var all = Object.FindObjectsOfType<Transform>().Where(Match).ToArray();
        return (all.FirstOrDefault(Shown) ?? all.FirstOrDefault() ?? throw new Fail("no active object " + path)).gameObject;
    }

    static bool Shown(Transform t)
    {
        // Climbs to the ancestor just below the root, which for UI objects is the top-level panel
        // under Canvas.
        while (t.parent && t.parent.parent)
        {
            t = t.parent;
        }
        // Panels sitting 900 or more units left or right of the canvas centre count as hidden;
        // Scenes parks the level lists at x 900 this way. Objects whose root is not named Canvas
        // always count as shown.
        return !(t.parent && t.parent.name == "Canvas" && Mathf.Abs(((RectTransform)t).anchoredPosition.x) >= 900);
    }

    static void Send<T>(GameObject g, Action<T> f)
    {
        foreach (var c in g.GetComponents<Component>().OfType<T>())
        {
            f(c);
        }
    }

    static void Drag(GameObject g, float dx, float dy)
    {
        // Only objects with a drag handler can be dragged, which also keeps held free of objects
        // that would not react.
        if (!g.GetComponents<Component>().OfType<IDragHandler>().Any())
        {
            throw new Fail(g.name + " cannot be dragged");
        }
        if (!held.TryGetValue(g, out var e))
        {
            // The first drag presses at the object's own transform position and sends pointer-down
            // and begin-drag once. Later drags reuse this same event.
            held[g] = e = new PointerEventData(null) { position = g.transform.position };
            e.pressPosition = e.position;
            Send<IPointerDownHandler>(g, h => h.OnPointerDown(e));
            Send<IBeginDragHandler>(g, h => h.OnBeginDrag(e));
        }
        // Each drag moves the pointer by the given delta, so "drag SteeringWheel 10 0" twice
        // leaves it 20 units right of where it was pressed.
        e.delta = new Vector2(dx, dy);
        e.position += e.delta;
        Send<IDragHandler>(g, h => h.OnDrag(e));
    }

    static string Car(string verb, Func<int, string> At, Func<int, float> F)
    {
        // Works only in a level scene, where InstantiateManager has spawned the player's car.
        var im = InstantiateManager.instance;
        var rb = im ? im.carRigidbody : null;
        if (!rb)
        {
            throw new Fail("no car: start a level first");
        }
        var t = rb.transform;
        switch (verb)
        {
            case "stop":
                rb.velocity = Vector3.zero;
                break;
            case "speed":
                // Speed replaces the velocity with one along the car's facing, so a negative value
                // drives it backwards.
                rb.velocity = t.forward * F(2);
                break;
            case "place":
                // Place moves the car in the ground plane and keeps its height.
                t.position = new Vector3(F(2), t.position.y, F(3));
                break;
            case "enter":
            case "leave":
                var side = At(2);
                if (side != "front" && side != "back" && side != "both")
                {
                    throw new Fail("car " + verb + " front|back|both");
                }
                var col = rb.GetComponent<Collider>();
                // Enter and leave imitate the finish triggers: the car's collider is sent to the
                // front script, the back script or both. So "car enter both" reaches both ends of
                // the finish as if the car had driven in.
                var msg = verb == "enter" ? "OnTriggerEnter" : "OnTriggerExit";
                if (side != "back")
                {
                    Object.FindObjectOfType<TriggerFront>().SendMessage(msg, col);
                }
                if (side != "front")
                {
                    Object.FindObjectOfType<TriggerBack>().SendMessage(msg, col);
                }
                break;
            case "hit":
                var tag = At(2);
                // Hit takes the first collider carrying the tag and sends the car a collision
                // built from it. CarCrash counts that collision when the tag is the obstacle or
                // traffic-car tag.
                var other = Object.FindObjectsOfType<Collider>().FirstOrDefault(c => c.CompareTag(tag)) ?? throw new Fail("nothing tagged " + tag);
                rb.SendMessage("OnCollisionEnter", new Collision(other));
                break;
            default:
                throw new Fail("car stop | speed v | place x z | enter/leave front|back|both | hit tag");
        }
        return "";
    }

    static string Show()
    {
        var sb = new StringBuilder();
        // The header depends on the scene. With a Garage it describes the menu's selected car;
        // otherwise, with PersistentData and InstantiateManager present, it describes the level's
        // car, camera and input state.
        var g = Garage.instance;
        var pd = PersistentData.instance;
        if (g)
        {
            var s = g.carData.carDataSlots[g.carIndex];
            var f = g.carData.carFeatures[g.carIndex];
            sb.AppendLine($"Money: {g.PlayerMoney:n0}");
            // A locked car also shows its price, and each bought upgrade adds a suffix.
            sb.AppendLine($"Garage: {f.name}{(s.isCarUnlocked ? "" : $" (locked, {f.carPrice:n0})")}, rim {s.rimIndex}, colour {s.colorIndex} {f.carMaterial.color}{(s.isEngineUpgraded ? ", engine+" : "")}{(s.isBrakeUpgraded ? ", brake+" : "")}{(s.isHandlingUpgraded ? ", handling+" : "")}");
        }
        else if (pd && InstantiateManager.instance)
        {
            var rb = InstantiateManager.instance.carRigidbody;
            var cam = Object.FindObjectOfType<CameraController>().transform.position;
            sb.AppendLine($"Money: {pd.playerMoney:n0}");
            sb.AppendLine($"Level: {GameMode.gameType} {pd.selectedLevel}, car at {rb.transform.position} speed {rb.velocity.magnitude:0.##}, camera at {cam}");
            sb.AppendLine($"Input: gas {VehicleStandardInput.gas} back {VehicleStandardInput.gasBack} brake {VehicleStandardInput.brake} handbrake {VehicleStandardInput.handbrake} steer {Steering.ClampedValue:0.##}, hits {GameManager.instance.carHitCount}, finish {(TriggerFront.isColliding ? "front " : "")}{(TriggerBack.isColliding ? "back" : "")}");
        }
        var canvas = GameObject.Find("Canvas");
        // Lists each active top-level panel under Canvas that Shown accepts, one line per panel.
        foreach (Transform p in canvas.transform)
        {
            if (!p.gameObject.activeSelf || !Shown(p))
            {
                continue;
            }
            var parts = new List<string>();
            var locked = new List<string>();
            // Walks the components on active objects beneath the panel, the panel's own included.
            // It keeps non-empty texts, slider values, non-interactable buttons, Lock images
            // (recorded by their parent's name) and images filled less than fully, such as loading
            // or time bars.
            foreach (var c in p.GetComponentsInChildren<Component>())
            {
                if (c is Text t && t.text != "")
                {
                    parts.Add(t.text);
                }
                else if (c is Slider sl)
                {
                    parts.Add($"{sl.name} {sl.value:0.00}");
                }
                else if (c is Button b && !b.interactable)
                {
                    parts.Add(b.name + " (locked)");
                }
                else if (c is Image i && i.name == "Lock")
                {
                    locked.Add(i.transform.parent.name);
                }
                else if (c is Image bar && bar.fillAmount < 1)
                {
                    parts.Add($"{bar.name} {bar.fillAmount:0.00}");
                }
            }
            if (locked.Count > 0)
            {
                parts.Add("locked: " + string.Join(" ", locked));
            }
            sb.AppendLine(p.name + (parts.Count > 0 ? ": " + string.Join(" | ", parts) : ""));
        }
        return sb.ToString().TrimEnd();
    }
}
