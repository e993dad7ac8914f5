/*
 * Adds nothing to the base Controller beyond its control flag and weight price.
 */
using UnityEngine;

public class BrainController : Controller
{

}
