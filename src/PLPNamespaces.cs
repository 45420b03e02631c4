/*
 * Namespaces that some files name in using lines although nothing in them is used. Declaring them
 * here, empty, lets those using lines resolve.
 */

namespace SampleClassLibrary { }

namespace PLPSampleClassLibrary { }

namespace PLPMessage { }

namespace PLPMath { }

namespace PLPEntityBattle { }

namespace PLPEntityPlayer { }

namespace PLPEntityItem { }

namespace PLPBook { }
