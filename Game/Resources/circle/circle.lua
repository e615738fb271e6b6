-- Circle's script: Circle calls update(self) once per frame; it counts the frames.
local circle = { frame = 0 }
function circle.update(self)
  self.frame = self.frame + 1
end
return circle
